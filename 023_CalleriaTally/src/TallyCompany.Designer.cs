namespace Calleria.Tally
{
    partial class TallyCompany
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TallyCompany));
            this.spc_Main = new System.Windows.Forms.SplitContainer();
            this.but_Setting_For_Abstract_Voucher_Export_To_Tally = new System.Windows.Forms.Button();
            this.butConnectTally = new System.Windows.Forms.Button();
            this.txtTallyPort = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtTallyServer = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.spc_CompanySetting = new System.Windows.Forms.SplitContainer();
            this.spc_TallyCompany_CompanyMapping = new System.Windows.Forms.SplitContainer();
            this.dgv_TallyCompany = new System.Windows.Forms.DataGridView();
            this.spc_CompanyMapp_Message = new System.Windows.Forms.SplitContainer();
            this.dgv_Company = new System.Windows.Forms.DataGridView();
            this.lbl_Message = new System.Windows.Forms.Label();
            this.lbl_Information = new System.Windows.Forms.Label();
            this.butClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).BeginInit();
            this.spc_Main.Panel1.SuspendLayout();
            this.spc_Main.Panel2.SuspendLayout();
            this.spc_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_CompanySetting)).BeginInit();
            this.spc_CompanySetting.Panel1.SuspendLayout();
            this.spc_CompanySetting.Panel2.SuspendLayout();
            this.spc_CompanySetting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_TallyCompany_CompanyMapping)).BeginInit();
            this.spc_TallyCompany_CompanyMapping.Panel1.SuspendLayout();
            this.spc_TallyCompany_CompanyMapping.Panel2.SuspendLayout();
            this.spc_TallyCompany_CompanyMapping.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_TallyCompany)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spc_CompanyMapp_Message)).BeginInit();
            this.spc_CompanyMapp_Message.Panel1.SuspendLayout();
            this.spc_CompanyMapp_Message.Panel2.SuspendLayout();
            this.spc_CompanyMapp_Message.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Company)).BeginInit();
            this.SuspendLayout();
            // 
            // spc_Main
            // 
            this.spc_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Main.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_Main.IsSplitterFixed = true;
            this.spc_Main.Location = new System.Drawing.Point(0, 0);
            this.spc_Main.Name = "spc_Main";
            this.spc_Main.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_Main.Panel1
            // 
            this.spc_Main.Panel1.Controls.Add(this.but_Setting_For_Abstract_Voucher_Export_To_Tally);
            this.spc_Main.Panel1.Controls.Add(this.butConnectTally);
            this.spc_Main.Panel1.Controls.Add(this.txtTallyPort);
            this.spc_Main.Panel1.Controls.Add(this.label2);
            this.spc_Main.Panel1.Controls.Add(this.txtTallyServer);
            this.spc_Main.Panel1.Controls.Add(this.label1);
            this.spc_Main.Panel1MinSize = 24;
            // 
            // spc_Main.Panel2
            // 
            this.spc_Main.Panel2.Controls.Add(this.spc_CompanySetting);
            this.spc_Main.Panel2MinSize = 30;
            this.spc_Main.Size = new System.Drawing.Size(901, 507);
            this.spc_Main.SplitterDistance = 26;
            this.spc_Main.SplitterWidth = 1;
            this.spc_Main.TabIndex = 0;
            // 
            // but_Setting_For_Abstract_Voucher_Export_To_Tally
            // 
            this.but_Setting_For_Abstract_Voucher_Export_To_Tally.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Setting_For_Abstract_Voucher_Export_To_Tally.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_Setting_For_Abstract_Voucher_Export_To_Tally.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_Setting_For_Abstract_Voucher_Export_To_Tally.Location = new System.Drawing.Point(577, 0);
            this.but_Setting_For_Abstract_Voucher_Export_To_Tally.Name = "but_Setting_For_Abstract_Voucher_Export_To_Tally";
            this.but_Setting_For_Abstract_Voucher_Export_To_Tally.Size = new System.Drawing.Size(321, 26);
            this.but_Setting_For_Abstract_Voucher_Export_To_Tally.TabIndex = 5;
            this.but_Setting_For_Abstract_Voucher_Export_To_Tally.Text = "Setting For Abstract Voucher Export To Tally";
            this.but_Setting_For_Abstract_Voucher_Export_To_Tally.UseVisualStyleBackColor = true;
            this.but_Setting_For_Abstract_Voucher_Export_To_Tally.Click += new System.EventHandler(this.but_Setting_For_Abstract_Voucher_Export_To_Tally_Click);
            // 
            // butConnectTally
            // 
            this.butConnectTally.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butConnectTally.Dock = System.Windows.Forms.DockStyle.Left;
            this.butConnectTally.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butConnectTally.Location = new System.Drawing.Point(413, 0);
            this.butConnectTally.Name = "butConnectTally";
            this.butConnectTally.Size = new System.Drawing.Size(164, 26);
            this.butConnectTally.TabIndex = 4;
            this.butConnectTally.Text = "&Connect Tally Server";
            this.butConnectTally.UseVisualStyleBackColor = true;
            this.butConnectTally.Click += new System.EventHandler(this.butConnectTally_Click);
            // 
            // txtTallyPort
            // 
            this.txtTallyPort.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtTallyPort.Dock = System.Windows.Forms.DockStyle.Left;
            this.txtTallyPort.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTallyPort.Location = new System.Drawing.Point(345, 0);
            this.txtTallyPort.MaxLength = 4;
            this.txtTallyPort.Name = "txtTallyPort";
            this.txtTallyPort.Size = new System.Drawing.Size(68, 26);
            this.txtTallyPort.TabIndex = 3;
            this.txtTallyPort.Text = "9000";
            this.txtTallyPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label2
            // 
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label2.Dock = System.Windows.Forms.DockStyle.Left;
            this.label2.Location = new System.Drawing.Point(297, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 26);
            this.label2.TabIndex = 2;
            this.label2.Text = "Port";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtTallyServer
            // 
            this.txtTallyServer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtTallyServer.Dock = System.Windows.Forms.DockStyle.Left;
            this.txtTallyServer.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTallyServer.Location = new System.Drawing.Point(54, 0);
            this.txtTallyServer.MaxLength = 50;
            this.txtTallyServer.Name = "txtTallyServer";
            this.txtTallyServer.Size = new System.Drawing.Size(243, 26);
            this.txtTallyServer.TabIndex = 1;
            this.txtTallyServer.Text = "localhost";
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.Dock = System.Windows.Forms.DockStyle.Left;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 26);
            this.label1.TabIndex = 0;
            this.label1.Text = "Server";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // spc_CompanySetting
            // 
            this.spc_CompanySetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_CompanySetting.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.spc_CompanySetting.IsSplitterFixed = true;
            this.spc_CompanySetting.Location = new System.Drawing.Point(0, 0);
            this.spc_CompanySetting.Name = "spc_CompanySetting";
            this.spc_CompanySetting.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_CompanySetting.Panel1
            // 
            this.spc_CompanySetting.Panel1.Controls.Add(this.spc_TallyCompany_CompanyMapping);
            // 
            // spc_CompanySetting.Panel2
            // 
            this.spc_CompanySetting.Panel2.Controls.Add(this.lbl_Information);
            this.spc_CompanySetting.Panel2.Controls.Add(this.butClose);
            this.spc_CompanySetting.Panel2MinSize = 40;
            this.spc_CompanySetting.Size = new System.Drawing.Size(901, 480);
            this.spc_CompanySetting.SplitterDistance = 436;
            this.spc_CompanySetting.TabIndex = 1;
            // 
            // spc_TallyCompany_CompanyMapping
            // 
            this.spc_TallyCompany_CompanyMapping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_TallyCompany_CompanyMapping.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_TallyCompany_CompanyMapping.IsSplitterFixed = true;
            this.spc_TallyCompany_CompanyMapping.Location = new System.Drawing.Point(0, 0);
            this.spc_TallyCompany_CompanyMapping.Name = "spc_TallyCompany_CompanyMapping";
            this.spc_TallyCompany_CompanyMapping.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_TallyCompany_CompanyMapping.Panel1
            // 
            this.spc_TallyCompany_CompanyMapping.Panel1.Controls.Add(this.dgv_TallyCompany);
            this.spc_TallyCompany_CompanyMapping.Panel1MinSize = 40;
            // 
            // spc_TallyCompany_CompanyMapping.Panel2
            // 
            this.spc_TallyCompany_CompanyMapping.Panel2.Controls.Add(this.spc_CompanyMapp_Message);
            this.spc_TallyCompany_CompanyMapping.Size = new System.Drawing.Size(901, 436);
            this.spc_TallyCompany_CompanyMapping.SplitterDistance = 40;
            this.spc_TallyCompany_CompanyMapping.SplitterWidth = 1;
            this.spc_TallyCompany_CompanyMapping.TabIndex = 3;
            // 
            // dgv_TallyCompany
            // 
            this.dgv_TallyCompany.BackgroundColor = System.Drawing.Color.Maroon;
            this.dgv_TallyCompany.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv_TallyCompany.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Maroon;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.AntiqueWhite;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.Maroon;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Maroon;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_TallyCompany.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_TallyCompany.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_TallyCompany.GridColor = System.Drawing.Color.White;
            this.dgv_TallyCompany.Location = new System.Drawing.Point(0, 0);
            this.dgv_TallyCompany.MultiSelect = false;
            this.dgv_TallyCompany.Name = "dgv_TallyCompany";
            this.dgv_TallyCompany.ReadOnly = true;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Maroon;
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.AntiqueWhite;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.Maroon;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.AntiqueWhite;
            this.dgv_TallyCompany.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_TallyCompany.Size = new System.Drawing.Size(901, 40);
            this.dgv_TallyCompany.TabIndex = 2;
            // 
            // spc_CompanyMapp_Message
            // 
            this.spc_CompanyMapp_Message.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_CompanyMapp_Message.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.spc_CompanyMapp_Message.IsSplitterFixed = true;
            this.spc_CompanyMapp_Message.Location = new System.Drawing.Point(0, 0);
            this.spc_CompanyMapp_Message.Name = "spc_CompanyMapp_Message";
            this.spc_CompanyMapp_Message.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_CompanyMapp_Message.Panel1
            // 
            this.spc_CompanyMapp_Message.Panel1.Controls.Add(this.dgv_Company);
            // 
            // spc_CompanyMapp_Message.Panel2
            // 
            this.spc_CompanyMapp_Message.Panel2.Controls.Add(this.lbl_Message);
            this.spc_CompanyMapp_Message.Size = new System.Drawing.Size(901, 395);
            this.spc_CompanyMapp_Message.SplitterDistance = 310;
            this.spc_CompanyMapp_Message.SplitterWidth = 1;
            this.spc_CompanyMapp_Message.TabIndex = 3;
            // 
            // dgv_Company
            // 
            this.dgv_Company.AllowUserToAddRows = false;
            this.dgv_Company.AllowUserToDeleteRows = false;
            this.dgv_Company.AllowUserToResizeColumns = false;
            this.dgv_Company.AllowUserToResizeRows = false;
            this.dgv_Company.BackgroundColor = System.Drawing.Color.White;
            this.dgv_Company.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_Company.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_Company.Location = new System.Drawing.Point(0, 0);
            this.dgv_Company.MultiSelect = false;
            this.dgv_Company.Name = "dgv_Company";
            this.dgv_Company.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgv_Company.ShowCellErrors = false;
            this.dgv_Company.ShowCellToolTips = false;
            this.dgv_Company.ShowEditingIcon = false;
            this.dgv_Company.ShowRowErrors = false;
            this.dgv_Company.Size = new System.Drawing.Size(901, 310);
            this.dgv_Company.TabIndex = 2;
            this.dgv_Company.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_Company_CellClick);
            this.dgv_Company.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_Company_CellMouseEnter);
            // 
            // lbl_Message
            // 
            this.lbl_Message.BackColor = System.Drawing.Color.White;
            this.lbl_Message.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_Message.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl_Message.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Message.ForeColor = System.Drawing.Color.Indigo;
            this.lbl_Message.Location = new System.Drawing.Point(0, 0);
            this.lbl_Message.Name = "lbl_Message";
            this.lbl_Message.Size = new System.Drawing.Size(901, 84);
            this.lbl_Message.TabIndex = 0;
            this.lbl_Message.Text = resources.GetString("lbl_Message.Text");
            // 
            // lbl_Information
            // 
            this.lbl_Information.BackColor = System.Drawing.Color.OrangeRed;
            this.lbl_Information.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_Information.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbl_Information.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Information.ForeColor = System.Drawing.Color.White;
            this.lbl_Information.Location = new System.Drawing.Point(0, 0);
            this.lbl_Information.Name = "lbl_Information";
            this.lbl_Information.Size = new System.Drawing.Size(716, 40);
            this.lbl_Information.TabIndex = 3;
            this.lbl_Information.Text = "Important  :  Tally Education Mode not supported for Account Voucher Data Transfer.";
            this.lbl_Information.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // butClose
            // 
            this.butClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butClose.Dock = System.Windows.Forms.DockStyle.Right;
            this.butClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butClose.Location = new System.Drawing.Point(719, 0);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(182, 40);
            this.butClose.TabIndex = 1;
            this.butClose.Text = "&Close";
            this.butClose.UseVisualStyleBackColor = true;
            this.butClose.Click += new System.EventHandler(this.butClose_Click);
            // 
            // TallyCompany
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(901, 507);
            this.ControlBox = false;
            this.Controls.Add(this.spc_Main);
            this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "TallyCompany";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Tally.ERP 9 Company Mapping";
            this.Shown += new System.EventHandler(this.TallyCompany_Shown);
            this.Resize += new System.EventHandler(this.TallyCompany_Resize);
            this.spc_Main.Panel1.ResumeLayout(false);
            this.spc_Main.Panel1.PerformLayout();
            this.spc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).EndInit();
            this.spc_Main.ResumeLayout(false);
            this.spc_CompanySetting.Panel1.ResumeLayout(false);
            this.spc_CompanySetting.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_CompanySetting)).EndInit();
            this.spc_CompanySetting.ResumeLayout(false);
            this.spc_TallyCompany_CompanyMapping.Panel1.ResumeLayout(false);
            this.spc_TallyCompany_CompanyMapping.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_TallyCompany_CompanyMapping)).EndInit();
            this.spc_TallyCompany_CompanyMapping.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_TallyCompany)).EndInit();
            this.spc_CompanyMapp_Message.Panel1.ResumeLayout(false);
            this.spc_CompanyMapp_Message.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_CompanyMapp_Message)).EndInit();
            this.spc_CompanyMapp_Message.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Company)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.SplitContainer spc_Main;
        private System.Windows.Forms.DataGridView dgv_Company;
        private System.Windows.Forms.Button butClose;
        private System.Windows.Forms.SplitContainer spc_CompanySetting;
        private System.Windows.Forms.Button butConnectTally;
        private System.Windows.Forms.TextBox txtTallyPort;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtTallyServer;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.SplitContainer spc_TallyCompany_CompanyMapping;
        private System.Windows.Forms.DataGridView dgv_TallyCompany;
        private System.Windows.Forms.SplitContainer spc_CompanyMapp_Message;
        private System.Windows.Forms.Label lbl_Message;
        private System.Windows.Forms.Label lbl_Information;
        private System.Windows.Forms.Button but_Setting_For_Abstract_Voucher_Export_To_Tally;
    }
}
