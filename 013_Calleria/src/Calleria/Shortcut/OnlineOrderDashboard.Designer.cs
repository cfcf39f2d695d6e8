namespace Calleria.Shortcut
{
    partial class OnlineOrderDashboard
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OnlineOrderDashboard));
            this.but_title = new System.Windows.Forms.Button();
            this.spc_Main = new System.Windows.Forms.SplitContainer();
            this.spc_DashboardData_ErrorLog = new System.Windows.Forms.SplitContainer();
            this.spc_LogAndTitle = new System.Windows.Forms.SplitContainer();
            this.llbl_CalleriaOnlineOrderReport = new System.Windows.Forms.LinkLabel();
            this.lbl_CalleriaWODB_Status = new System.Windows.Forms.Label();
            this.txt_Log = new System.Windows.Forms.TextBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).BeginInit();
            this.spc_Main.Panel1.SuspendLayout();
            this.spc_Main.Panel2.SuspendLayout();
            this.spc_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_DashboardData_ErrorLog)).BeginInit();
            this.spc_DashboardData_ErrorLog.Panel2.SuspendLayout();
            this.spc_DashboardData_ErrorLog.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_LogAndTitle)).BeginInit();
            this.spc_LogAndTitle.Panel1.SuspendLayout();
            this.spc_LogAndTitle.Panel2.SuspendLayout();
            this.spc_LogAndTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // but_title
            // 
            this.but_title.BackColor = System.Drawing.Color.SaddleBrown;
            this.but_title.Dock = System.Windows.Forms.DockStyle.Fill;
            this.but_title.FlatAppearance.BorderColor = System.Drawing.Color.SaddleBrown;
            this.but_title.FlatAppearance.MouseDownBackColor = System.Drawing.Color.SaddleBrown;
            this.but_title.FlatAppearance.MouseOverBackColor = System.Drawing.Color.SaddleBrown;
            this.but_title.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_title.Font = new System.Drawing.Font("Verdana", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_title.ForeColor = System.Drawing.Color.LightSkyBlue;
            this.but_title.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.but_title.Location = new System.Drawing.Point(0, 0);
            this.but_title.Name = "but_title";
            this.but_title.Size = new System.Drawing.Size(796, 35);
            this.but_title.TabIndex = 0;
            this.but_title.Text = "Online Order Dashboard Data For Today and Current Month";
            this.but_title.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.but_title.UseVisualStyleBackColor = false;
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
            this.spc_Main.Panel1.Controls.Add(this.but_title);
            // 
            // spc_Main.Panel2
            // 
            this.spc_Main.Panel2.AutoScroll = true;
            this.spc_Main.Panel2.Controls.Add(this.spc_DashboardData_ErrorLog);
            this.spc_Main.Size = new System.Drawing.Size(796, 339);
            this.spc_Main.SplitterDistance = 35;
            this.spc_Main.SplitterWidth = 1;
            this.spc_Main.TabIndex = 1;
            // 
            // spc_DashboardData_ErrorLog
            // 
            this.spc_DashboardData_ErrorLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_DashboardData_ErrorLog.Location = new System.Drawing.Point(0, 0);
            this.spc_DashboardData_ErrorLog.Name = "spc_DashboardData_ErrorLog";
            this.spc_DashboardData_ErrorLog.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_DashboardData_ErrorLog.Panel2
            // 
            this.spc_DashboardData_ErrorLog.Panel2.Controls.Add(this.spc_LogAndTitle);
            this.spc_DashboardData_ErrorLog.Size = new System.Drawing.Size(796, 303);
            this.spc_DashboardData_ErrorLog.SplitterDistance = 191;
            this.spc_DashboardData_ErrorLog.TabIndex = 0;
            // 
            // spc_LogAndTitle
            // 
            this.spc_LogAndTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_LogAndTitle.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_LogAndTitle.IsSplitterFixed = true;
            this.spc_LogAndTitle.Location = new System.Drawing.Point(0, 0);
            this.spc_LogAndTitle.Name = "spc_LogAndTitle";
            this.spc_LogAndTitle.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_LogAndTitle.Panel1
            // 
            this.spc_LogAndTitle.Panel1.Controls.Add(this.llbl_CalleriaOnlineOrderReport);
            this.spc_LogAndTitle.Panel1.Controls.Add(this.lbl_CalleriaWODB_Status);
            // 
            // spc_LogAndTitle.Panel2
            // 
            this.spc_LogAndTitle.Panel2.Controls.Add(this.txt_Log);
            this.spc_LogAndTitle.Size = new System.Drawing.Size(796, 108);
            this.spc_LogAndTitle.SplitterDistance = 25;
            this.spc_LogAndTitle.SplitterWidth = 1;
            this.spc_LogAndTitle.TabIndex = 1;
            // 
            // llbl_CalleriaOnlineOrderReport
            // 
            this.llbl_CalleriaOnlineOrderReport.AutoSize = true;
            this.llbl_CalleriaOnlineOrderReport.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.llbl_CalleriaOnlineOrderReport.Cursor = System.Windows.Forms.Cursors.Hand;
            this.llbl_CalleriaOnlineOrderReport.Dock = System.Windows.Forms.DockStyle.Right;
            this.llbl_CalleriaOnlineOrderReport.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.llbl_CalleriaOnlineOrderReport.Location = new System.Drawing.Point(485, 0);
            this.llbl_CalleriaOnlineOrderReport.Name = "llbl_CalleriaOnlineOrderReport";
            this.llbl_CalleriaOnlineOrderReport.Size = new System.Drawing.Size(311, 22);
            this.llbl_CalleriaOnlineOrderReport.TabIndex = 3;
            this.llbl_CalleriaOnlineOrderReport.TabStop = true;
            this.llbl_CalleriaOnlineOrderReport.Text = "Calleria Online Order Report";
            this.llbl_CalleriaOnlineOrderReport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llbl_CalleriaOnlineOrderReport_LinkClicked);
            // 
            // lbl_CalleriaWODB_Status
            // 
            this.lbl_CalleriaWODB_Status.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_CalleriaWODB_Status.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbl_CalleriaWODB_Status.Location = new System.Drawing.Point(0, 0);
            this.lbl_CalleriaWODB_Status.Name = "lbl_CalleriaWODB_Status";
            this.lbl_CalleriaWODB_Status.Size = new System.Drawing.Size(322, 25);
            this.lbl_CalleriaWODB_Status.TabIndex = 2;
            this.lbl_CalleriaWODB_Status.Text = "Calleria Weborder Database Not Connected";
            this.lbl_CalleriaWODB_Status.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txt_Log
            // 
            this.txt_Log.BackColor = System.Drawing.Color.Beige;
            this.txt_Log.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txt_Log.Location = new System.Drawing.Point(0, 0);
            this.txt_Log.Multiline = true;
            this.txt_Log.Name = "txt_Log";
            this.txt_Log.ReadOnly = true;
            this.txt_Log.Size = new System.Drawing.Size(796, 82);
            this.txt_Log.TabIndex = 0;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Go.ico");
            this.imageList1.Images.SetKeyName(1, "Ready.ico");
            this.imageList1.Images.SetKeyName(2, "Stop.ico");
            this.imageList1.Images.SetKeyName(3, "Upload.ico");
            this.imageList1.Images.SetKeyName(4, "Download.ico");
            this.imageList1.Images.SetKeyName(5, "Error.ico");
            this.imageList1.Images.SetKeyName(6, "StopLetter.ico");
            // 
            // OnlineOrderDashboard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(796, 339);
            this.Controls.Add(this.spc_Main);
            this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OnlineOrderDashboard";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Online Order Dashboard";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnlineOrderDashboard_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnlineOrderDashboard_FormClosed);
            this.Load += new System.EventHandler(this.OnlineOrderDashboard_Load);
            this.Resize += new System.EventHandler(this.OnlineOrderDashboard_Resize);
            this.spc_Main.Panel1.ResumeLayout(false);
            this.spc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).EndInit();
            this.spc_Main.ResumeLayout(false);
            this.spc_DashboardData_ErrorLog.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_DashboardData_ErrorLog)).EndInit();
            this.spc_DashboardData_ErrorLog.ResumeLayout(false);
            this.spc_LogAndTitle.Panel1.ResumeLayout(false);
            this.spc_LogAndTitle.Panel1.PerformLayout();
            this.spc_LogAndTitle.Panel2.ResumeLayout(false);
            this.spc_LogAndTitle.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_LogAndTitle)).EndInit();
            this.spc_LogAndTitle.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button but_title;
        private System.Windows.Forms.SplitContainer spc_Main;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.SplitContainer spc_DashboardData_ErrorLog;
        private System.Windows.Forms.TextBox txt_Log;
        private System.Windows.Forms.SplitContainer spc_LogAndTitle;
        private System.Windows.Forms.Label lbl_CalleriaWODB_Status;
        private System.Windows.Forms.LinkLabel llbl_CalleriaOnlineOrderReport;
    }
}
