namespace Calleria.Tally
{
    partial class TallyDataTransfer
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TallyDataTransfer));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            this.spc_CompanySelectAndCreate = new System.Windows.Forms.SplitContainer();
            this.gb_TallyCompanyInformation = new System.Windows.Forms.GroupBox();
            this.dgv_TallyCompanyInformation = new System.Windows.Forms.DataGridView();
            this.gb_CompanyInformation = new System.Windows.Forms.GroupBox();
            this.dgv_Company = new System.Windows.Forms.DataGridView();
            this.spc_Process_DataView = new System.Windows.Forms.SplitContainer();
            this.ts_Menu = new System.Windows.Forms.ToolStrip();
            this.tssb_VoucherMonth = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsb_AccountLedger = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsb_AccountGroup = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsb_AbstractVoucherSetting = new System.Windows.Forms.ToolStripButton();
            this.tsb_TallyExportSummary = new System.Windows.Forms.ToolStripButton();
            this.tsb_ReconnectTally = new System.Windows.Forms.ToolStripButton();
            this.spc_SelectionViewWithTitle_Log = new System.Windows.Forms.SplitContainer();
            this.spc_View_Title = new System.Windows.Forms.SplitContainer();
            this.panel2 = new System.Windows.Forms.Panel();
            this.txt_Search = new System.Windows.Forms.TextBox();
            this.lbl_SearchTitle = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.but_SelectionTitle = new System.Windows.Forms.Button();
            this.spc_View_Status = new System.Windows.Forms.SplitContainer();
            this.dgv_VoucherView = new System.Windows.Forms.DataGridView();
            this.dgv_LedgerView = new System.Windows.Forms.DataGridView();
            this.dgv_GroupView = new System.Windows.Forms.DataGridView();
            this.spc_Status_Button = new System.Windows.Forms.SplitContainer();
            this.spc_Message_Status = new System.Windows.Forms.SplitContainer();
            this.but_Message = new System.Windows.Forms.Button();
            this.spc_Status_TallyProcessStatus = new System.Windows.Forms.SplitContainer();
            this.dgv_Status = new System.Windows.Forms.DataGridView();
            this.lbl_Information = new System.Windows.Forms.Label();
            this.dgv_TallyProcessStatus = new System.Windows.Forms.DataGridView();
            this.butClose = new System.Windows.Forms.Button();
            this.cbReExport = new System.Windows.Forms.ComboBox();
            this.but_DiscrepancyVoucherValue = new System.Windows.Forms.Button();
            this.butExportToTally = new System.Windows.Forms.Button();
            this.spc_Information_XmlLog = new System.Windows.Forms.SplitContainer();
            this.gb_PartyInformation = new System.Windows.Forms.GroupBox();
            this.rtb_Information = new System.Windows.Forms.RichTextBox();
            this.gb_XmlLog = new System.Windows.Forms.GroupBox();
            this.rtb_ResponceLog = new System.Windows.Forms.RichTextBox();
            this.bgWorker_Group = new System.ComponentModel.BackgroundWorker();
            this.timer_Ledger_Voucher_Count_Process = new System.Windows.Forms.Timer(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.miniToolStrip = new System.Windows.Forms.StatusStrip();
            this.bgw_ExportSummary = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.spc_CompanySelectAndCreate)).BeginInit();
            this.spc_CompanySelectAndCreate.Panel1.SuspendLayout();
            this.spc_CompanySelectAndCreate.Panel2.SuspendLayout();
            this.spc_CompanySelectAndCreate.SuspendLayout();
            this.gb_TallyCompanyInformation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_TallyCompanyInformation)).BeginInit();
            this.gb_CompanyInformation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Company)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Process_DataView)).BeginInit();
            this.spc_Process_DataView.Panel1.SuspendLayout();
            this.spc_Process_DataView.Panel2.SuspendLayout();
            this.spc_Process_DataView.SuspendLayout();
            this.ts_Menu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_SelectionViewWithTitle_Log)).BeginInit();
            this.spc_SelectionViewWithTitle_Log.Panel1.SuspendLayout();
            this.spc_SelectionViewWithTitle_Log.Panel2.SuspendLayout();
            this.spc_SelectionViewWithTitle_Log.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_View_Title)).BeginInit();
            this.spc_View_Title.Panel1.SuspendLayout();
            this.spc_View_Title.Panel2.SuspendLayout();
            this.spc_View_Title.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_View_Status)).BeginInit();
            this.spc_View_Status.Panel1.SuspendLayout();
            this.spc_View_Status.Panel2.SuspendLayout();
            this.spc_View_Status.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_VoucherView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_LedgerView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_GroupView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Status_Button)).BeginInit();
            this.spc_Status_Button.Panel1.SuspendLayout();
            this.spc_Status_Button.Panel2.SuspendLayout();
            this.spc_Status_Button.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Message_Status)).BeginInit();
            this.spc_Message_Status.Panel1.SuspendLayout();
            this.spc_Message_Status.Panel2.SuspendLayout();
            this.spc_Message_Status.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Status_TallyProcessStatus)).BeginInit();
            this.spc_Status_TallyProcessStatus.Panel1.SuspendLayout();
            this.spc_Status_TallyProcessStatus.Panel2.SuspendLayout();
            this.spc_Status_TallyProcessStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Status)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_TallyProcessStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Information_XmlLog)).BeginInit();
            this.spc_Information_XmlLog.Panel1.SuspendLayout();
            this.spc_Information_XmlLog.Panel2.SuspendLayout();
            this.spc_Information_XmlLog.SuspendLayout();
            this.gb_PartyInformation.SuspendLayout();
            this.gb_XmlLog.SuspendLayout();
            this.SuspendLayout();
            // 
            // spc_CompanySelectAndCreate
            // 
            this.spc_CompanySelectAndCreate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_CompanySelectAndCreate.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_CompanySelectAndCreate.IsSplitterFixed = true;
            this.spc_CompanySelectAndCreate.Location = new System.Drawing.Point(0, 0);
            this.spc_CompanySelectAndCreate.Name = "spc_CompanySelectAndCreate";
            this.spc_CompanySelectAndCreate.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spc_CompanySelectAndCreate.Panel1.Controls.Add(this.gb_TallyCompanyInformation);
            this.spc_CompanySelectAndCreate.Panel1.Controls.Add(this.gb_CompanyInformation);
            this.spc_CompanySelectAndCreate.Panel2.Controls.Add(this.spc_Process_DataView);
            this.spc_CompanySelectAndCreate.Size = new System.Drawing.Size(1254, 473);
            this.spc_CompanySelectAndCreate.SplitterDistance = 97;
            this.spc_CompanySelectAndCreate.SplitterWidth = 1;
            this.spc_CompanySelectAndCreate.TabIndex = 0;
            this.spc_CompanySelectAndCreate.SizeChanged += new System.EventHandler(this.spc_CompanySelectAndCreate_SizeChanged);
            // 
            // gb_TallyCompanyInformation
            // 
            this.gb_TallyCompanyInformation.BackColor = System.Drawing.Color.MediumTurquoise;
            this.gb_TallyCompanyInformation.Controls.Add(this.dgv_TallyCompanyInformation);
            this.gb_TallyCompanyInformation.Dock = System.Windows.Forms.DockStyle.Left;
            this.gb_TallyCompanyInformation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gb_TallyCompanyInformation.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_TallyCompanyInformation.Location = new System.Drawing.Point(542, 0);
            this.gb_TallyCompanyInformation.Name = "gb_TallyCompanyInformation";
            this.gb_TallyCompanyInformation.Size = new System.Drawing.Size(579, 97);
            this.gb_TallyCompanyInformation.TabIndex = 3;
            this.gb_TallyCompanyInformation.TabStop = false;
            this.gb_TallyCompanyInformation.Text = "Running Tally Company Information";
            // 
            // dgv_TallyCompanyInformation
            // 
            this.dgv_TallyCompanyInformation.AllowUserToAddRows = false;
            this.dgv_TallyCompanyInformation.AllowUserToDeleteRows = false;
            this.dgv_TallyCompanyInformation.AllowUserToResizeColumns = false;
            this.dgv_TallyCompanyInformation.AllowUserToResizeRows = false;
            this.dgv_TallyCompanyInformation.BackgroundColor = System.Drawing.Color.PowderBlue;
            this.dgv_TallyCompanyInformation.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv_TallyCompanyInformation.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgv_TallyCompanyInformation.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_TallyCompanyInformation.ColumnHeadersVisible = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Maroon;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.Maroon;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Maroon;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_TallyCompanyInformation.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_TallyCompanyInformation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_TallyCompanyInformation.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgv_TallyCompanyInformation.EnableHeadersVisualStyles = false;
            this.dgv_TallyCompanyInformation.GridColor = System.Drawing.Color.White;
            this.dgv_TallyCompanyInformation.Location = new System.Drawing.Point(3, 18);
            this.dgv_TallyCompanyInformation.MultiSelect = false;
            this.dgv_TallyCompanyInformation.Name = "dgv_TallyCompanyInformation";
            this.dgv_TallyCompanyInformation.ReadOnly = true;
            this.dgv_TallyCompanyInformation.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgv_TallyCompanyInformation.RowHeadersWidth = 175;
            this.dgv_TallyCompanyInformation.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.AliceBlue;
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.AliceBlue;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            this.dgv_TallyCompanyInformation.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_TallyCompanyInformation.RowTemplate.Height = 25;
            this.dgv_TallyCompanyInformation.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.dgv_TallyCompanyInformation.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgv_TallyCompanyInformation.ShowCellErrors = false;
            this.dgv_TallyCompanyInformation.ShowCellToolTips = false;
            this.dgv_TallyCompanyInformation.ShowEditingIcon = false;
            this.dgv_TallyCompanyInformation.ShowRowErrors = false;
            this.dgv_TallyCompanyInformation.Size = new System.Drawing.Size(573, 76);
            this.dgv_TallyCompanyInformation.TabIndex = 2;
            // 
            // gb_CompanyInformation
            // 
            this.gb_CompanyInformation.BackColor = System.Drawing.Color.MediumTurquoise;
            this.gb_CompanyInformation.Controls.Add(this.dgv_Company);
            this.gb_CompanyInformation.Dock = System.Windows.Forms.DockStyle.Left;
            this.gb_CompanyInformation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gb_CompanyInformation.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_CompanyInformation.ForeColor = System.Drawing.Color.Black;
            this.gb_CompanyInformation.Location = new System.Drawing.Point(0, 0);
            this.gb_CompanyInformation.Name = "gb_CompanyInformation";
            this.gb_CompanyInformation.Size = new System.Drawing.Size(542, 97);
            this.gb_CompanyInformation.TabIndex = 2;
            this.gb_CompanyInformation.TabStop = false;
            this.gb_CompanyInformation.Text = "Company Information";
            // 
            // dgv_Company
            // 
            this.dgv_Company.AllowUserToAddRows = false;
            this.dgv_Company.AllowUserToDeleteRows = false;
            this.dgv_Company.AllowUserToResizeColumns = false;
            this.dgv_Company.AllowUserToResizeRows = false;
            this.dgv_Company.BackgroundColor = System.Drawing.Color.PowderBlue;
            this.dgv_Company.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv_Company.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgv_Company.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_Company.ColumnHeadersVisible = false;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Maroon;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.Maroon;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.Maroon;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_Company.DefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_Company.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_Company.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgv_Company.EnableHeadersVisualStyles = false;
            this.dgv_Company.GridColor = System.Drawing.Color.White;
            this.dgv_Company.Location = new System.Drawing.Point(3, 18);
            this.dgv_Company.MultiSelect = false;
            this.dgv_Company.Name = "dgv_Company";
            this.dgv_Company.ReadOnly = true;
            this.dgv_Company.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgv_Company.RowHeadersWidth = 175;
            this.dgv_Company.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.AliceBlue;
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.AliceBlue;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
            this.dgv_Company.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgv_Company.RowTemplate.Height = 25;
            this.dgv_Company.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.dgv_Company.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgv_Company.ShowCellErrors = false;
            this.dgv_Company.ShowCellToolTips = false;
            this.dgv_Company.ShowEditingIcon = false;
            this.dgv_Company.ShowRowErrors = false;
            this.dgv_Company.Size = new System.Drawing.Size(536, 76);
            this.dgv_Company.TabIndex = 1;
            // 
            // spc_Process_DataView
            // 
            this.spc_Process_DataView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Process_DataView.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_Process_DataView.IsSplitterFixed = true;
            this.spc_Process_DataView.Location = new System.Drawing.Point(0, 0);
            this.spc_Process_DataView.Name = "spc_Process_DataView";
            this.spc_Process_DataView.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spc_Process_DataView.Panel1.Controls.Add(this.ts_Menu);
            this.spc_Process_DataView.Panel2.Controls.Add(this.spc_SelectionViewWithTitle_Log);
            this.spc_Process_DataView.Size = new System.Drawing.Size(1254, 375);
            this.spc_Process_DataView.SplitterDistance = 30;
            this.spc_Process_DataView.SplitterWidth = 1;
            this.spc_Process_DataView.TabIndex = 1;
            // 
            // ts_Menu
            // 
            this.ts_Menu.AutoSize = false;
            this.ts_Menu.BackColor = System.Drawing.Color.Lavender;
            this.ts_Menu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ts_Menu.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.ts_Menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tssb_VoucherMonth,
            this.toolStripSeparator1,
            this.tsb_AccountLedger,
            this.toolStripSeparator2,
            this.tsb_AccountGroup,
            this.toolStripSeparator3,
            this.tsb_AbstractVoucherSetting,
            this.tsb_TallyExportSummary,
            this.tsb_ReconnectTally});
            this.ts_Menu.Location = new System.Drawing.Point(0, 0);
            this.ts_Menu.Name = "ts_Menu";
            this.ts_Menu.Size = new System.Drawing.Size(1254, 30);
            this.ts_Menu.TabIndex = 1;
            this.ts_Menu.Text = "toolStrip1";
            this.ts_Menu.MouseEnter += new System.EventHandler(this.ts_Menu_MouseEnter);
            // 
            // tssb_VoucherMonth
            // 
            this.tssb_VoucherMonth.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tssb_VoucherMonth.Image = ((System.Drawing.Image)(resources.GetObject("tssb_VoucherMonth.Image")));
            this.tssb_VoucherMonth.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tssb_VoucherMonth.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tssb_VoucherMonth.Name = "tssb_VoucherMonth";
            this.tssb_VoucherMonth.Size = new System.Drawing.Size(329, 27);
            this.tssb_VoucherMonth.Text = "Account Voucher From The Month Of [None]";
            this.tssb_VoucherMonth.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.tssb_VoucherMonth.ButtonClick += new System.EventHandler(this.tssb_VoucherMonth_ButtonClick);
            this.tssb_VoucherMonth.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tssb_VoucherMonth_DropDownItemClicked);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 30);
            // 
            // tsb_AccountLedger
            // 
            this.tsb_AccountLedger.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsb_AccountLedger.Image = ((System.Drawing.Image)(resources.GetObject("tsb_AccountLedger.Image")));
            this.tsb_AccountLedger.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsb_AccountLedger.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsb_AccountLedger.Name = "tsb_AccountLedger";
            this.tsb_AccountLedger.Size = new System.Drawing.Size(129, 27);
            this.tsb_AccountLedger.Text = "Account Ledger";
            this.tsb_AccountLedger.Click += new System.EventHandler(this.tsb_AccountLedger_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 30);
            // 
            // tsb_AccountGroup
            // 
            this.tsb_AccountGroup.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsb_AccountGroup.Image = ((System.Drawing.Image)(resources.GetObject("tsb_AccountGroup.Image")));
            this.tsb_AccountGroup.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsb_AccountGroup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsb_AccountGroup.Name = "tsb_AccountGroup";
            this.tsb_AccountGroup.Size = new System.Drawing.Size(123, 27);
            this.tsb_AccountGroup.Text = "Account Group";
            this.tsb_AccountGroup.Click += new System.EventHandler(this.tsb_AccountGroup_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 30);
            // 
            // tsb_AbstractVoucherSetting
            // 
            this.tsb_AbstractVoucherSetting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsb_AbstractVoucherSetting.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsb_AbstractVoucherSetting.Image = ((System.Drawing.Image)(resources.GetObject("tsb_AbstractVoucherSetting.Image")));
            this.tsb_AbstractVoucherSetting.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsb_AbstractVoucherSetting.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsb_AbstractVoucherSetting.Name = "tsb_AbstractVoucherSetting";
            this.tsb_AbstractVoucherSetting.Size = new System.Drawing.Size(175, 27);
            this.tsb_AbstractVoucherSetting.Text = "Abstract Voucher Setting";
            this.tsb_AbstractVoucherSetting.Click += new System.EventHandler(this.tsb_AbstractVoucherSetting_Click);
            // 
            // tsb_TallyExportSummary
            // 
            this.tsb_TallyExportSummary.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsb_TallyExportSummary.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsb_TallyExportSummary.Image = ((System.Drawing.Image)(resources.GetObject("tsb_TallyExportSummary.Image")));
            this.tsb_TallyExportSummary.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsb_TallyExportSummary.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsb_TallyExportSummary.Name = "tsb_TallyExportSummary";
            this.tsb_TallyExportSummary.Size = new System.Drawing.Size(157, 27);
            this.tsb_TallyExportSummary.Text = "Tally Export Summary";
            this.tsb_TallyExportSummary.Click += new System.EventHandler(this.tsb_TallyExportSummary_Click);
            // 
            // tsb_ReconnectTally
            // 
            this.tsb_ReconnectTally.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsb_ReconnectTally.Image = ((System.Drawing.Image)(resources.GetObject("tsb_ReconnectTally.Image")));
            this.tsb_ReconnectTally.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsb_ReconnectTally.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsb_ReconnectTally.Name = "tsb_ReconnectTally";
            this.tsb_ReconnectTally.Size = new System.Drawing.Size(131, 27);
            this.tsb_ReconnectTally.Text = "Reconnect Tally";
            this.tsb_ReconnectTally.Click += new System.EventHandler(this.tsb_ReconnectTally_Click);
            // 
            // spc_SelectionViewWithTitle_Log
            // 
            this.spc_SelectionViewWithTitle_Log.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_SelectionViewWithTitle_Log.Location = new System.Drawing.Point(0, 0);
            this.spc_SelectionViewWithTitle_Log.Name = "spc_SelectionViewWithTitle_Log";
            this.spc_SelectionViewWithTitle_Log.Panel1.Controls.Add(this.spc_View_Title);
            this.spc_SelectionViewWithTitle_Log.Panel2.Controls.Add(this.spc_Information_XmlLog);
            this.spc_SelectionViewWithTitle_Log.Size = new System.Drawing.Size(1254, 344);
            this.spc_SelectionViewWithTitle_Log.SplitterDistance = 942;
            this.spc_SelectionViewWithTitle_Log.TabIndex = 2;
            // 
            // spc_View_Title
            // 
            this.spc_View_Title.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_View_Title.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_View_Title.IsSplitterFixed = true;
            this.spc_View_Title.Location = new System.Drawing.Point(0, 0);
            this.spc_View_Title.Name = "spc_View_Title";
            this.spc_View_Title.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spc_View_Title.Panel1.Controls.Add(this.panel2);
            this.spc_View_Title.Panel1.Controls.Add(this.panel1);
            this.spc_View_Title.Panel2.Controls.Add(this.spc_View_Status);
            this.spc_View_Title.Size = new System.Drawing.Size(942, 344);
            this.spc_View_Title.SplitterDistance = 60;
            this.spc_View_Title.SplitterWidth = 1;
            this.spc_View_Title.TabIndex = 2;
            this.spc_View_Title.SizeChanged += new System.EventHandler(this.spc_View_Title_SizeChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.txt_Search);
            this.panel2.Controls.Add(this.lbl_SearchTitle);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 30);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(942, 30);
            this.panel2.TabIndex = 3;
            // 
            // txt_Search
            // 
            this.txt_Search.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_Search.Dock = System.Windows.Forms.DockStyle.Left;
            this.txt_Search.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_Search.Location = new System.Drawing.Point(225, 0);
            this.txt_Search.Multiline = true;
            this.txt_Search.Name = "txt_Search";
            this.txt_Search.Size = new System.Drawing.Size(642, 30);
            this.txt_Search.TabIndex = 1;
            this.txt_Search.TextChanged += new System.EventHandler(this.txt_Search_TextChanged);
            // 
            // lbl_SearchTitle
            // 
            this.lbl_SearchTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_SearchTitle.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbl_SearchTitle.Location = new System.Drawing.Point(0, 0);
            this.lbl_SearchTitle.Name = "lbl_SearchTitle";
            this.lbl_SearchTitle.Size = new System.Drawing.Size(225, 30);
            this.lbl_SearchTitle.TabIndex = 0;
            this.lbl_SearchTitle.Text = "Search";
            this.lbl_SearchTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.but_SelectionTitle);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(942, 30);
            this.panel1.TabIndex = 2;
            // 
            // but_SelectionTitle
            // 
            this.but_SelectionTitle.BackColor = System.Drawing.Color.SteelBlue;
            this.but_SelectionTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.but_SelectionTitle.FlatAppearance.BorderColor = System.Drawing.Color.SteelBlue;
            this.but_SelectionTitle.FlatAppearance.BorderSize = 2;
            this.but_SelectionTitle.FlatAppearance.MouseDownBackColor = System.Drawing.Color.SteelBlue;
            this.but_SelectionTitle.FlatAppearance.MouseOverBackColor = System.Drawing.Color.SteelBlue;
            this.but_SelectionTitle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_SelectionTitle.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_SelectionTitle.ForeColor = System.Drawing.Color.White;
            this.but_SelectionTitle.Location = new System.Drawing.Point(0, 0);
            this.but_SelectionTitle.Name = "but_SelectionTitle";
            this.but_SelectionTitle.Size = new System.Drawing.Size(942, 30);
            this.but_SelectionTitle.TabIndex = 1;
            this.but_SelectionTitle.UseVisualStyleBackColor = false;
            // 
            // spc_View_Status
            // 
            this.spc_View_Status.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_View_Status.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.spc_View_Status.IsSplitterFixed = true;
            this.spc_View_Status.Location = new System.Drawing.Point(0, 0);
            this.spc_View_Status.Name = "spc_View_Status";
            this.spc_View_Status.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spc_View_Status.Panel1.Controls.Add(this.dgv_VoucherView);
            this.spc_View_Status.Panel1.Controls.Add(this.dgv_LedgerView);
            this.spc_View_Status.Panel1.Controls.Add(this.dgv_GroupView);
            this.spc_View_Status.Panel2.Controls.Add(this.spc_Status_Button);
            this.spc_View_Status.Size = new System.Drawing.Size(942, 283);
            this.spc_View_Status.SplitterDistance = 153;
            this.spc_View_Status.SplitterWidth = 1;
            this.spc_View_Status.TabIndex = 1;
            // 
            // dgv_VoucherView
            // 
            this.dgv_VoucherView.AllowUserToAddRows = false;
            this.dgv_VoucherView.AllowUserToDeleteRows = false;
            this.dgv_VoucherView.AllowUserToResizeColumns = false;
            this.dgv_VoucherView.AllowUserToResizeRows = false;
            this.dgv_VoucherView.BackgroundColor = System.Drawing.Color.White;
            this.dgv_VoucherView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_VoucherView.DefaultCellStyle = dataGridViewCellStyle5;
            this.dgv_VoucherView.EnableHeadersVisualStyles = false;
            this.dgv_VoucherView.Location = new System.Drawing.Point(681, 13);
            this.dgv_VoucherView.Name = "dgv_VoucherView";
            this.dgv_VoucherView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_VoucherView.ShowCellErrors = false;
            this.dgv_VoucherView.ShowEditingIcon = false;
            this.dgv_VoucherView.ShowRowErrors = false;
            this.dgv_VoucherView.Size = new System.Drawing.Size(168, 37);
            this.dgv_VoucherView.TabIndex = 2;
            this.dgv_VoucherView.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_VoucherView_CellMouseDoubleClick);
            this.dgv_VoucherView.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_VoucherView_CellMouseEnter);
            this.dgv_VoucherView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.DataGridView_DataError);
            // 
            // dgv_LedgerView
            // 
            this.dgv_LedgerView.AllowUserToAddRows = false;
            this.dgv_LedgerView.AllowUserToDeleteRows = false;
            this.dgv_LedgerView.AllowUserToResizeColumns = false;
            this.dgv_LedgerView.AllowUserToResizeRows = false;
            this.dgv_LedgerView.BackgroundColor = System.Drawing.Color.White;
            this.dgv_LedgerView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_LedgerView.DefaultCellStyle = dataGridViewCellStyle6;
            this.dgv_LedgerView.EnableHeadersVisualStyles = false;
            this.dgv_LedgerView.Location = new System.Drawing.Point(485, 6);
            this.dgv_LedgerView.Name = "dgv_LedgerView";
            this.dgv_LedgerView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_LedgerView.ShowCellErrors = false;
            this.dgv_LedgerView.ShowEditingIcon = false;
            this.dgv_LedgerView.ShowRowErrors = false;
            this.dgv_LedgerView.Size = new System.Drawing.Size(168, 37);
            this.dgv_LedgerView.TabIndex = 1;
            this.dgv_LedgerView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.DataGridView_DataError);
            // 
            // dgv_GroupView
            // 
            this.dgv_GroupView.AllowUserToAddRows = false;
            this.dgv_GroupView.AllowUserToDeleteRows = false;
            this.dgv_GroupView.AllowUserToResizeColumns = false;
            this.dgv_GroupView.AllowUserToResizeRows = false;
            this.dgv_GroupView.BackgroundColor = System.Drawing.Color.White;
            this.dgv_GroupView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_GroupView.DefaultCellStyle = dataGridViewCellStyle7;
            this.dgv_GroupView.EnableHeadersVisualStyles = false;
            this.dgv_GroupView.Location = new System.Drawing.Point(21, 6);
            this.dgv_GroupView.Name = "dgv_GroupView";
            this.dgv_GroupView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_GroupView.ShowCellErrors = false;
            this.dgv_GroupView.ShowEditingIcon = false;
            this.dgv_GroupView.ShowRowErrors = false;
            this.dgv_GroupView.Size = new System.Drawing.Size(168, 37);
            this.dgv_GroupView.TabIndex = 0;
            this.dgv_GroupView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.DataGridView_DataError);
            // 
            // spc_Status_Button
            // 
            this.spc_Status_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Status_Button.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.spc_Status_Button.IsSplitterFixed = true;
            this.spc_Status_Button.Location = new System.Drawing.Point(0, 0);
            this.spc_Status_Button.Name = "spc_Status_Button";
            this.spc_Status_Button.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spc_Status_Button.Panel1.Controls.Add(this.spc_Message_Status);
            this.spc_Status_Button.Panel2.Controls.Add(this.butClose);
            this.spc_Status_Button.Panel2.Controls.Add(this.cbReExport);
            this.spc_Status_Button.Panel2.Controls.Add(this.but_DiscrepancyVoucherValue);
            this.spc_Status_Button.Panel2.Controls.Add(this.butExportToTally);
            this.spc_Status_Button.Size = new System.Drawing.Size(942, 129);
            this.spc_Status_Button.SplitterDistance = 103;
            this.spc_Status_Button.SplitterWidth = 1;
            this.spc_Status_Button.TabIndex = 4;
            this.spc_Status_Button.SizeChanged += new System.EventHandler(this.spc_Status_Button_SizeChanged);
            // 
            // spc_Message_Status
            // 
            this.spc_Message_Status.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Message_Status.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_Message_Status.IsSplitterFixed = true;
            this.spc_Message_Status.Location = new System.Drawing.Point(0, 0);
            this.spc_Message_Status.Name = "spc_Message_Status";
            this.spc_Message_Status.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spc_Message_Status.Panel1.Controls.Add(this.but_Message);
            this.spc_Message_Status.Panel2.Controls.Add(this.spc_Status_TallyProcessStatus);
            this.spc_Message_Status.Size = new System.Drawing.Size(942, 103);
            this.spc_Message_Status.SplitterDistance = 25;
            this.spc_Message_Status.SplitterWidth = 1;
            this.spc_Message_Status.TabIndex = 4;
            // 
            // but_Message
            // 
            this.but_Message.BackColor = System.Drawing.Color.Firebrick;
            this.but_Message.Dock = System.Windows.Forms.DockStyle.Top;
            this.but_Message.FlatAppearance.BorderColor = System.Drawing.Color.Firebrick;
            this.but_Message.FlatAppearance.BorderSize = 2;
            this.but_Message.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Firebrick;
            this.but_Message.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Firebrick;
            this.but_Message.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_Message.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_Message.ForeColor = System.Drawing.Color.White;
            this.but_Message.Location = new System.Drawing.Point(0, 0);
            this.but_Message.Name = "but_Message";
            this.but_Message.Size = new System.Drawing.Size(942, 27);
            this.but_Message.TabIndex = 2;
            this.but_Message.UseVisualStyleBackColor = false;
            // 
            // spc_Status_TallyProcessStatus
            // 
            this.spc_Status_TallyProcessStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Status_TallyProcessStatus.IsSplitterFixed = true;
            this.spc_Status_TallyProcessStatus.Location = new System.Drawing.Point(0, 0);
            this.spc_Status_TallyProcessStatus.Name = "spc_Status_TallyProcessStatus";
            this.spc_Status_TallyProcessStatus.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spc_Status_TallyProcessStatus.Panel1.Controls.Add(this.dgv_Status);
            this.spc_Status_TallyProcessStatus.Panel2.Controls.Add(this.lbl_Information);
            this.spc_Status_TallyProcessStatus.Panel2.Controls.Add(this.dgv_TallyProcessStatus);
            this.spc_Status_TallyProcessStatus.Size = new System.Drawing.Size(942, 77);
            this.spc_Status_TallyProcessStatus.SplitterDistance = 47;
            this.spc_Status_TallyProcessStatus.SplitterWidth = 1;
            this.spc_Status_TallyProcessStatus.TabIndex = 4;
            // 
            // dgv_Status
            // 
            this.dgv_Status.AllowUserToAddRows = false;
            this.dgv_Status.AllowUserToDeleteRows = false;
            this.dgv_Status.AllowUserToResizeColumns = false;
            this.dgv_Status.AllowUserToResizeRows = false;
            this.dgv_Status.BackgroundColor = System.Drawing.Color.White;
            this.dgv_Status.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle8.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_Status.DefaultCellStyle = dataGridViewCellStyle8;
            this.dgv_Status.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_Status.EnableHeadersVisualStyles = false;
            this.dgv_Status.Location = new System.Drawing.Point(0, 0);
            this.dgv_Status.Name = "dgv_Status";
            this.dgv_Status.ReadOnly = true;
            this.dgv_Status.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle9.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_Status.RowHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.dgv_Status.RowHeadersWidth = 100;
            this.dgv_Status.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgv_Status.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.dgv_Status.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_Status.ShowCellErrors = false;
            this.dgv_Status.ShowCellToolTips = false;
            this.dgv_Status.ShowEditingIcon = false;
            this.dgv_Status.ShowRowErrors = false;
            this.dgv_Status.Size = new System.Drawing.Size(942, 47);
            this.dgv_Status.TabIndex = 3;
            this.dgv_Status.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_Status_CellMouseClick);
            this.dgv_Status.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_Status_CellMouseEnter);
            this.dgv_Status.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_Status_CellMouseLeave);
            this.dgv_Status.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.DataGridView_DataError);
            // 
            // lbl_Information
            // 
            this.lbl_Information.BackColor = System.Drawing.Color.OrangeRed;
            this.lbl_Information.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_Information.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lbl_Information.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Information.ForeColor = System.Drawing.Color.White;
            this.lbl_Information.Location = new System.Drawing.Point(0, 7);
            this.lbl_Information.Name = "lbl_Information";
            this.lbl_Information.Size = new System.Drawing.Size(942, 22);
            this.lbl_Information.TabIndex = 6;
            this.lbl_Information.Text = "Important  :  Tally Education Mode not supported for Account Voucher Data Transfer.";
            this.lbl_Information.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dgv_TallyProcessStatus
            // 
            this.dgv_TallyProcessStatus.AllowUserToAddRows = false;
            this.dgv_TallyProcessStatus.AllowUserToDeleteRows = false;
            this.dgv_TallyProcessStatus.AllowUserToResizeColumns = false;
            this.dgv_TallyProcessStatus.AllowUserToResizeRows = false;
            this.dgv_TallyProcessStatus.BackgroundColor = System.Drawing.Color.White;
            this.dgv_TallyProcessStatus.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle10.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_TallyProcessStatus.DefaultCellStyle = dataGridViewCellStyle10;
            this.dgv_TallyProcessStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.dgv_TallyProcessStatus.EnableHeadersVisualStyles = false;
            this.dgv_TallyProcessStatus.Location = new System.Drawing.Point(0, 0);
            this.dgv_TallyProcessStatus.Name = "dgv_TallyProcessStatus";
            this.dgv_TallyProcessStatus.ReadOnly = true;
            this.dgv_TallyProcessStatus.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle11.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle11.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_TallyProcessStatus.RowHeadersDefaultCellStyle = dataGridViewCellStyle11;
            this.dgv_TallyProcessStatus.RowHeadersWidth = 180;
            this.dgv_TallyProcessStatus.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgv_TallyProcessStatus.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.dgv_TallyProcessStatus.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_TallyProcessStatus.ShowCellErrors = false;
            this.dgv_TallyProcessStatus.ShowCellToolTips = false;
            this.dgv_TallyProcessStatus.ShowEditingIcon = false;
            this.dgv_TallyProcessStatus.ShowRowErrors = false;
            this.dgv_TallyProcessStatus.Size = new System.Drawing.Size(942, 42);
            this.dgv_TallyProcessStatus.TabIndex = 4;
            // 
            // butClose
            // 
            this.butClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butClose.Dock = System.Windows.Forms.DockStyle.Right;
            this.butClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butClose.Location = new System.Drawing.Point(846, 0);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(96, 25);
            this.butClose.TabIndex = 4;
            this.butClose.Text = "&Close";
            this.butClose.UseVisualStyleBackColor = true;
            this.butClose.Click += new System.EventHandler(this.butClose_Click);
            // 
            // cbReExport
            // 
            this.cbReExport.Dock = System.Windows.Forms.DockStyle.Left;
            this.cbReExport.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbReExport.FormattingEnabled = true;
            this.cbReExport.Location = new System.Drawing.Point(348, 0);
            this.cbReExport.Name = "cbReExport";
            this.cbReExport.Size = new System.Drawing.Size(401, 24);
            this.cbReExport.TabIndex = 9;
            this.cbReExport.SelectedIndexChanged += new System.EventHandler(this.cbReExport_SelectedIndexChanged);
            // 
            // but_DiscrepancyVoucherValue
            // 
            this.but_DiscrepancyVoucherValue.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_DiscrepancyVoucherValue.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_DiscrepancyVoucherValue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_DiscrepancyVoucherValue.Location = new System.Drawing.Point(194, 0);
            this.but_DiscrepancyVoucherValue.Name = "but_DiscrepancyVoucherValue";
            this.but_DiscrepancyVoucherValue.Size = new System.Drawing.Size(154, 25);
            this.but_DiscrepancyVoucherValue.TabIndex = 5;
            this.but_DiscrepancyVoucherValue.Text = "Discrepancy/Missing Voucher Data Fix";
            this.but_DiscrepancyVoucherValue.UseVisualStyleBackColor = true;
            this.but_DiscrepancyVoucherValue.Click += new System.EventHandler(this.but_DiscrepancyVoucherValue_Click);
            // 
            // butExportToTally
            // 
            this.butExportToTally.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butExportToTally.Dock = System.Windows.Forms.DockStyle.Left;
            this.butExportToTally.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butExportToTally.Location = new System.Drawing.Point(0, 0);
            this.butExportToTally.Name = "butExportToTally";
            this.butExportToTally.Size = new System.Drawing.Size(194, 25);
            this.butExportToTally.TabIndex = 2;
            this.butExportToTally.Text = "Export To &Tally";
            this.butExportToTally.UseVisualStyleBackColor = true;
            this.butExportToTally.Click += new System.EventHandler(this.butExportToTally_Click);
            // 
            // spc_Information_XmlLog
            // 
            this.spc_Information_XmlLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Information_XmlLog.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_Information_XmlLog.IsSplitterFixed = true;
            this.spc_Information_XmlLog.Location = new System.Drawing.Point(0, 0);
            this.spc_Information_XmlLog.Name = "spc_Information_XmlLog";
            this.spc_Information_XmlLog.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spc_Information_XmlLog.Panel1.Controls.Add(this.gb_PartyInformation);
            this.spc_Information_XmlLog.Panel2.Controls.Add(this.gb_XmlLog);
            this.spc_Information_XmlLog.Size = new System.Drawing.Size(308, 344);
            this.spc_Information_XmlLog.SplitterDistance = 150;
            this.spc_Information_XmlLog.SplitterWidth = 1;
            this.spc_Information_XmlLog.TabIndex = 2;
            // 
            // gb_PartyInformation
            // 
            this.gb_PartyInformation.BackColor = System.Drawing.Color.DimGray;
            this.gb_PartyInformation.Controls.Add(this.rtb_Information);
            this.gb_PartyInformation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gb_PartyInformation.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_PartyInformation.ForeColor = System.Drawing.Color.White;
            this.gb_PartyInformation.Location = new System.Drawing.Point(0, 0);
            this.gb_PartyInformation.Name = "gb_PartyInformation";
            this.gb_PartyInformation.Size = new System.Drawing.Size(308, 150);
            this.gb_PartyInformation.TabIndex = 3;
            this.gb_PartyInformation.TabStop = false;
            this.gb_PartyInformation.Text = "Party Information";
            // 
            // rtb_Information
            // 
            this.rtb_Information.BackColor = System.Drawing.Color.White;
            this.rtb_Information.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rtb_Information.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtb_Information.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtb_Information.Location = new System.Drawing.Point(3, 18);
            this.rtb_Information.Name = "rtb_Information";
            this.rtb_Information.ReadOnly = true;
            this.rtb_Information.Size = new System.Drawing.Size(302, 129);
            this.rtb_Information.TabIndex = 1;
            this.rtb_Information.Text = "";
            // 
            // gb_XmlLog
            // 
            this.gb_XmlLog.BackColor = System.Drawing.Color.DimGray;
            this.gb_XmlLog.Controls.Add(this.rtb_ResponceLog);
            this.gb_XmlLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gb_XmlLog.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_XmlLog.ForeColor = System.Drawing.Color.White;
            this.gb_XmlLog.Location = new System.Drawing.Point(0, 0);
            this.gb_XmlLog.Name = "gb_XmlLog";
            this.gb_XmlLog.Size = new System.Drawing.Size(308, 193);
            this.gb_XmlLog.TabIndex = 1;
            this.gb_XmlLog.TabStop = false;
            this.gb_XmlLog.Text = "XML With Tally Responce Log";
            // 
            // rtb_ResponceLog
            // 
            this.rtb_ResponceLog.BackColor = System.Drawing.Color.White;
            this.rtb_ResponceLog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rtb_ResponceLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtb_ResponceLog.Location = new System.Drawing.Point(3, 19);
            this.rtb_ResponceLog.Name = "rtb_ResponceLog";
            this.rtb_ResponceLog.ReadOnly = true;
            this.rtb_ResponceLog.Size = new System.Drawing.Size(302, 171);
            this.rtb_ResponceLog.TabIndex = 0;
            this.rtb_ResponceLog.Text = "";
            // 
            // bgWorker_Group
            // 
            this.bgWorker_Group.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorker_Group_RunWorkerCompleted);
            // 
            // timer_Ledger_Voucher_Count_Process
            // 
            this.timer_Ledger_Voucher_Count_Process.Tick += new System.EventHandler(this.timer_Ledger_Voucher_Count_Process_Tick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Calendar.png");
            this.imageList1.Images.SetKeyName(1, "Ledger.png");
            this.imageList1.Images.SetKeyName(2, "Group.png");
            this.imageList1.Images.SetKeyName(3, "DatabaseRefresh.png");
            // 
            // miniToolStrip
            // 
            this.miniToolStrip.AllowMerge = false;
            this.miniToolStrip.AutoSize = false;
            this.miniToolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.miniToolStrip.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.miniToolStrip.ImageScalingSize = new System.Drawing.Size(42, 42);
            this.miniToolStrip.Location = new System.Drawing.Point(533, 29);
            this.miniToolStrip.Name = "miniToolStrip";
            this.miniToolStrip.Size = new System.Drawing.Size(531, 25);
            this.miniToolStrip.SizingGrip = false;
            this.miniToolStrip.Stretch = false;
            this.miniToolStrip.TabIndex = 2;
            // 
            // bgw_ExportSummary
            // 
            this.bgw_ExportSummary.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgw_ExportSummary_DoWork);
            this.bgw_ExportSummary.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgw_ExportSummary_RunWorkerCompleted);
            // 
            // TallyDataTransfer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1254, 473);
            this.Controls.Add(this.spc_CompanySelectAndCreate);
            this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "TallyDataTransfer";
            this.Text = "Tally Data Transfer";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TallyDataTransfer_FormClosed);
            this.Shown += new System.EventHandler(this.TallyDataTransfer_Shown);
            this.Resize += new System.EventHandler(this.TallyDataTransfer_Resize);
            this.spc_CompanySelectAndCreate.Panel1.ResumeLayout(false);
            this.spc_CompanySelectAndCreate.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_CompanySelectAndCreate)).EndInit();
            this.spc_CompanySelectAndCreate.ResumeLayout(false);
            this.gb_TallyCompanyInformation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_TallyCompanyInformation)).EndInit();
            this.gb_CompanyInformation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Company)).EndInit();
            this.spc_Process_DataView.Panel1.ResumeLayout(false);
            this.spc_Process_DataView.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Process_DataView)).EndInit();
            this.spc_Process_DataView.ResumeLayout(false);
            this.ts_Menu.ResumeLayout(false);
            this.ts_Menu.PerformLayout();
            this.spc_SelectionViewWithTitle_Log.Panel1.ResumeLayout(false);
            this.spc_SelectionViewWithTitle_Log.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_SelectionViewWithTitle_Log)).EndInit();
            this.spc_SelectionViewWithTitle_Log.ResumeLayout(false);
            this.spc_View_Title.Panel1.ResumeLayout(false);
            this.spc_View_Title.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_View_Title)).EndInit();
            this.spc_View_Title.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.spc_View_Status.Panel1.ResumeLayout(false);
            this.spc_View_Status.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_View_Status)).EndInit();
            this.spc_View_Status.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_VoucherView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_LedgerView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_GroupView)).EndInit();
            this.spc_Status_Button.Panel1.ResumeLayout(false);
            this.spc_Status_Button.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Status_Button)).EndInit();
            this.spc_Status_Button.ResumeLayout(false);
            this.spc_Message_Status.Panel1.ResumeLayout(false);
            this.spc_Message_Status.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Message_Status)).EndInit();
            this.spc_Message_Status.ResumeLayout(false);
            this.spc_Status_TallyProcessStatus.Panel1.ResumeLayout(false);
            this.spc_Status_TallyProcessStatus.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Status_TallyProcessStatus)).EndInit();
            this.spc_Status_TallyProcessStatus.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Status)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_TallyProcessStatus)).EndInit();
            this.spc_Information_XmlLog.Panel1.ResumeLayout(false);
            this.spc_Information_XmlLog.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Information_XmlLog)).EndInit();
            this.spc_Information_XmlLog.ResumeLayout(false);
            this.gb_PartyInformation.ResumeLayout(false);
            this.gb_XmlLog.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.SplitContainer spc_CompanySelectAndCreate;
        private System.Windows.Forms.DataGridView dgv_Company;
        private System.Windows.Forms.DataGridView dgv_GroupView;
        private System.Windows.Forms.Button butClose;
        private System.Windows.Forms.Button butExportToTally;
        private System.Windows.Forms.RichTextBox rtb_ResponceLog;
        private System.Windows.Forms.RichTextBox rtb_Information;
        private System.ComponentModel.BackgroundWorker bgWorker_Group;
        private System.Windows.Forms.Button but_DiscrepancyVoucherValue;
        private System.Windows.Forms.Timer timer_Ledger_Voucher_Count_Process;
        private System.Windows.Forms.GroupBox gb_TallyCompanyInformation;
        private System.Windows.Forms.GroupBox gb_CompanyInformation;
        private System.Windows.Forms.DataGridView dgv_TallyCompanyInformation;
        private System.Windows.Forms.SplitContainer spc_Process_DataView;
        private System.Windows.Forms.ToolStrip ts_Menu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsb_AccountLedger;
        private System.Windows.Forms.ToolStripButton tsb_AccountGroup;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.SplitContainer spc_View_Status;
        private System.Windows.Forms.DataGridView dgv_LedgerView;
        private System.Windows.Forms.DataGridView dgv_VoucherView;
        private System.Windows.Forms.DataGridView dgv_Status;
        private System.Windows.Forms.SplitContainer spc_SelectionViewWithTitle_Log;
        private System.Windows.Forms.SplitContainer spc_View_Title;
        private System.Windows.Forms.SplitContainer spc_Information_XmlLog;
        private System.Windows.Forms.GroupBox gb_PartyInformation;
        private System.Windows.Forms.GroupBox gb_XmlLog;
        private System.Windows.Forms.SplitContainer spc_Status_Button;
        private System.Windows.Forms.Button but_SelectionTitle;
        private System.Windows.Forms.SplitContainer spc_Message_Status;
        private System.Windows.Forms.Button but_Message;
        private System.Windows.Forms.ToolStripButton tsb_ReconnectTally;
        private System.Windows.Forms.SplitContainer spc_Status_TallyProcessStatus;
        private System.Windows.Forms.DataGridView dgv_TallyProcessStatus;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSplitButton tssb_VoucherMonth;
        private System.Windows.Forms.StatusStrip miniToolStrip;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txt_Search;
        private System.Windows.Forms.Label lbl_SearchTitle;
        private System.Windows.Forms.Label lbl_Information;
        private System.Windows.Forms.ToolStripButton tsb_AbstractVoucherSetting;
        private System.Windows.Forms.ToolStripButton tsb_TallyExportSummary;
        private System.ComponentModel.BackgroundWorker bgw_ExportSummary;
        private System.Windows.Forms.ComboBox cbReExport;
    }
}
