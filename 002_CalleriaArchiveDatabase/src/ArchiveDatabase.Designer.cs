namespace Calleria.ArchiveDatabase
{
    partial class ArchiveDatabase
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArchiveDatabase));
            this.lstvFinancialYear = new System.Windows.Forms.ListView();
            this.lbl_TermsCondition = new System.Windows.Forms.Label();
            this.chk_IAgree = new System.Windows.Forms.CheckBox();
            this.lbl_Benefit = new System.Windows.Forms.Label();
            this.rtb_Log = new System.Windows.Forms.RichTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.spc_Main = new System.Windows.Forms.SplitContainer();
            this.spc_FinancialYearList = new System.Windows.Forms.SplitContainer();
            this.spc_FinancialYear_Message = new System.Windows.Forms.SplitContainer();
            this.spc_Message_Buttons = new System.Windows.Forms.SplitContainer();
            this.butClose = new System.Windows.Forms.Button();
            this.butRefresh = new System.Windows.Forms.Button();
            this.butClearLog = new System.Windows.Forms.Button();
            this.butArchive = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).BeginInit();
            this.spc_Main.Panel1.SuspendLayout();
            this.spc_Main.Panel2.SuspendLayout();
            this.spc_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_FinancialYearList)).BeginInit();
            this.spc_FinancialYearList.Panel1.SuspendLayout();
            this.spc_FinancialYearList.Panel2.SuspendLayout();
            this.spc_FinancialYearList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_FinancialYear_Message)).BeginInit();
            this.spc_FinancialYear_Message.Panel1.SuspendLayout();
            this.spc_FinancialYear_Message.Panel2.SuspendLayout();
            this.spc_FinancialYear_Message.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Message_Buttons)).BeginInit();
            this.spc_Message_Buttons.Panel1.SuspendLayout();
            this.spc_Message_Buttons.Panel2.SuspendLayout();
            this.spc_Message_Buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstvFinancialYear
            // 
            this.lstvFinancialYear.CheckBoxes = true;
            this.lstvFinancialYear.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lstvFinancialYear.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstvFinancialYear.FullRowSelect = true;
            this.lstvFinancialYear.GridLines = true;
            this.lstvFinancialYear.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstvFinancialYear.Location = new System.Drawing.Point(0, 0);
            this.lstvFinancialYear.Margin = new System.Windows.Forms.Padding(4);
            this.lstvFinancialYear.MultiSelect = false;
            this.lstvFinancialYear.Name = "lstvFinancialYear";
            this.lstvFinancialYear.ShowGroups = false;
            this.lstvFinancialYear.Size = new System.Drawing.Size(565, 299);
            this.lstvFinancialYear.TabIndex = 0;
            this.lstvFinancialYear.UseCompatibleStateImageBehavior = false;
            this.lstvFinancialYear.View = System.Windows.Forms.View.Details;
            this.lstvFinancialYear.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.lstvFinancialYear_ColumnWidthChanging);
            this.lstvFinancialYear.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstvFinancialYear_ItemChecked);
            // 
            // lbl_TermsCondition
            // 
            this.lbl_TermsCondition.BackColor = System.Drawing.Color.Red;
            this.lbl_TermsCondition.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbl_TermsCondition.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_TermsCondition.ForeColor = System.Drawing.Color.White;
            this.lbl_TermsCondition.Location = new System.Drawing.Point(0, 68);
            this.lbl_TermsCondition.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl_TermsCondition.Name = "lbl_TermsCondition";
            this.lbl_TermsCondition.Size = new System.Drawing.Size(353, 229);
            this.lbl_TermsCondition.TabIndex = 1;
            this.lbl_TermsCondition.Text = resources.GetString("lbl_TermsCondition.Text");
            // 
            // chk_IAgree
            // 
            this.chk_IAgree.AutoSize = true;
            this.chk_IAgree.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.chk_IAgree.Location = new System.Drawing.Point(0, 253);
            this.chk_IAgree.Name = "chk_IAgree";
            this.chk_IAgree.Size = new System.Drawing.Size(353, 20);
            this.chk_IAgree.TabIndex = 2;
            this.chk_IAgree.Text = "I agree Terms && Conditions.";
            this.chk_IAgree.UseVisualStyleBackColor = true;
            this.chk_IAgree.CheckedChanged += new System.EventHandler(this.chk_IAgree_CheckedChanged);
            // 
            // lbl_Benefit
            // 
            this.lbl_Benefit.BackColor = System.Drawing.Color.ForestGreen;
            this.lbl_Benefit.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbl_Benefit.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Benefit.ForeColor = System.Drawing.Color.Transparent;
            this.lbl_Benefit.Location = new System.Drawing.Point(0, 0);
            this.lbl_Benefit.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl_Benefit.Name = "lbl_Benefit";
            this.lbl_Benefit.Size = new System.Drawing.Size(353, 68);
            this.lbl_Benefit.TabIndex = 3;
            this.lbl_Benefit.Text = "Benefit of archive.\r\n-------  -- --------\r\n1. Perfomance increased.\r\n2. Speed up ba" +
    "ckup process base on database size.";
            // 
            // rtb_Log
            // 
            this.rtb_Log.BackColor = System.Drawing.Color.MidnightBlue;
            this.rtb_Log.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtb_Log.Font = new System.Drawing.Font("Cordia New", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtb_Log.ForeColor = System.Drawing.Color.White;
            this.rtb_Log.Location = new System.Drawing.Point(0, 0);
            this.rtb_Log.Name = "rtb_Log";
            this.rtb_Log.ReadOnly = true;
            this.rtb_Log.Size = new System.Drawing.Size(919, 152);
            this.rtb_Log.TabIndex = 4;
            this.rtb_Log.Text = "";
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.SteelBlue;
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(919, 33);
            this.label3.TabIndex = 5;
            this.label3.Text = "List of financial year";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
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
            this.spc_Main.Panel1.Controls.Add(this.spc_FinancialYearList);
            // 
            // spc_Main.Panel2
            // 
            this.spc_Main.Panel2.Controls.Add(this.rtb_Log);
            this.spc_Main.Size = new System.Drawing.Size(919, 483);
            this.spc_Main.SplitterDistance = 330;
            this.spc_Main.SplitterWidth = 1;
            this.spc_Main.TabIndex = 6;
            // 
            // spc_FinancialYearList
            // 
            this.spc_FinancialYearList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_FinancialYearList.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_FinancialYearList.IsSplitterFixed = true;
            this.spc_FinancialYearList.Location = new System.Drawing.Point(0, 0);
            this.spc_FinancialYearList.Name = "spc_FinancialYearList";
            this.spc_FinancialYearList.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_FinancialYearList.Panel1
            // 
            this.spc_FinancialYearList.Panel1.Controls.Add(this.label3);
            // 
            // spc_FinancialYearList.Panel2
            // 
            this.spc_FinancialYearList.Panel2.Controls.Add(this.spc_FinancialYear_Message);
            this.spc_FinancialYearList.Size = new System.Drawing.Size(919, 330);
            this.spc_FinancialYearList.SplitterDistance = 30;
            this.spc_FinancialYearList.SplitterWidth = 1;
            this.spc_FinancialYearList.TabIndex = 0;
            // 
            // spc_FinancialYear_Message
            // 
            this.spc_FinancialYear_Message.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_FinancialYear_Message.IsSplitterFixed = true;
            this.spc_FinancialYear_Message.Location = new System.Drawing.Point(0, 0);
            this.spc_FinancialYear_Message.Name = "spc_FinancialYear_Message";
            // 
            // spc_FinancialYear_Message.Panel1
            // 
            this.spc_FinancialYear_Message.Panel1.Controls.Add(this.lstvFinancialYear);
            // 
            // spc_FinancialYear_Message.Panel2
            // 
            this.spc_FinancialYear_Message.Panel2.Controls.Add(this.spc_Message_Buttons);
            this.spc_FinancialYear_Message.Size = new System.Drawing.Size(919, 299);
            this.spc_FinancialYear_Message.SplitterDistance = 565;
            this.spc_FinancialYear_Message.SplitterWidth = 1;
            this.spc_FinancialYear_Message.TabIndex = 1;
            // 
            // spc_Message_Buttons
            // 
            this.spc_Message_Buttons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Message_Buttons.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.spc_Message_Buttons.IsSplitterFixed = true;
            this.spc_Message_Buttons.Location = new System.Drawing.Point(0, 0);
            this.spc_Message_Buttons.Name = "spc_Message_Buttons";
            this.spc_Message_Buttons.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_Message_Buttons.Panel1
            // 
            this.spc_Message_Buttons.Panel1.Controls.Add(this.chk_IAgree);
            this.spc_Message_Buttons.Panel1.Controls.Add(this.lbl_TermsCondition);
            this.spc_Message_Buttons.Panel1.Controls.Add(this.lbl_Benefit);
            // 
            // spc_Message_Buttons.Panel2
            // 
            this.spc_Message_Buttons.Panel2.Controls.Add(this.butClose);
            this.spc_Message_Buttons.Panel2.Controls.Add(this.butRefresh);
            this.spc_Message_Buttons.Panel2.Controls.Add(this.butClearLog);
            this.spc_Message_Buttons.Panel2.Controls.Add(this.butArchive);
            this.spc_Message_Buttons.Size = new System.Drawing.Size(353, 299);
            this.spc_Message_Buttons.SplitterDistance = 273;
            this.spc_Message_Buttons.SplitterWidth = 1;
            this.spc_Message_Buttons.TabIndex = 4;
            this.spc_Message_Buttons.SizeChanged += new System.EventHandler(this.spc_Message_Buttons_SizeChanged);
            // 
            // butClose
            // 
            this.butClose.BackColor = System.Drawing.Color.Aqua;
            this.butClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butClose.Dock = System.Windows.Forms.DockStyle.Left;
            this.butClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butClose.Location = new System.Drawing.Point(320, 0);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(100, 25);
            this.butClose.TabIndex = 1;
            this.butClose.Text = "Close";
            this.butClose.UseVisualStyleBackColor = false;
            this.butClose.Click += new System.EventHandler(this.butClose_Click);
            // 
            // butRefresh
            // 
            this.butRefresh.BackColor = System.Drawing.Color.Aqua;
            this.butRefresh.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butRefresh.Dock = System.Windows.Forms.DockStyle.Left;
            this.butRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butRefresh.Location = new System.Drawing.Point(220, 0);
            this.butRefresh.Name = "butRefresh";
            this.butRefresh.Size = new System.Drawing.Size(100, 25);
            this.butRefresh.TabIndex = 3;
            this.butRefresh.Text = "Refresh";
            this.butRefresh.UseVisualStyleBackColor = false;
            this.butRefresh.Click += new System.EventHandler(this.butRefresh_Click);
            // 
            // butClearLog
            // 
            this.butClearLog.BackColor = System.Drawing.Color.Aqua;
            this.butClearLog.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butClearLog.Dock = System.Windows.Forms.DockStyle.Left;
            this.butClearLog.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butClearLog.Location = new System.Drawing.Point(120, 0);
            this.butClearLog.Name = "butClearLog";
            this.butClearLog.Size = new System.Drawing.Size(100, 25);
            this.butClearLog.TabIndex = 2;
            this.butClearLog.Text = "Clear Log";
            this.butClearLog.UseVisualStyleBackColor = false;
            this.butClearLog.Click += new System.EventHandler(this.butClearLog_Click);
            // 
            // butArchive
            // 
            this.butArchive.BackColor = System.Drawing.Color.Aqua;
            this.butArchive.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butArchive.Dock = System.Windows.Forms.DockStyle.Left;
            this.butArchive.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butArchive.Location = new System.Drawing.Point(0, 0);
            this.butArchive.Name = "butArchive";
            this.butArchive.Size = new System.Drawing.Size(120, 25);
            this.butArchive.TabIndex = 0;
            this.butArchive.Text = "Archive";
            this.butArchive.UseVisualStyleBackColor = false;
            this.butArchive.Click += new System.EventHandler(this.butArchive_Click);
            // 
            // ArchiveDatabase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(919, 483);
            this.Controls.Add(this.spc_Main);
            this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ArchiveDatabase";
            this.Text = "Archive Database";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.spc_Main.Panel1.ResumeLayout(false);
            this.spc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).EndInit();
            this.spc_Main.ResumeLayout(false);
            this.spc_FinancialYearList.Panel1.ResumeLayout(false);
            this.spc_FinancialYearList.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_FinancialYearList)).EndInit();
            this.spc_FinancialYearList.ResumeLayout(false);
            this.spc_FinancialYear_Message.Panel1.ResumeLayout(false);
            this.spc_FinancialYear_Message.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_FinancialYear_Message)).EndInit();
            this.spc_FinancialYear_Message.ResumeLayout(false);
            this.spc_Message_Buttons.Panel1.ResumeLayout(false);
            this.spc_Message_Buttons.Panel1.PerformLayout();
            this.spc_Message_Buttons.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Message_Buttons)).EndInit();
            this.spc_Message_Buttons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView lstvFinancialYear;
        private System.Windows.Forms.Label lbl_TermsCondition;
        private System.Windows.Forms.CheckBox chk_IAgree;
        private System.Windows.Forms.Label lbl_Benefit;
        private System.Windows.Forms.RichTextBox rtb_Log;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.SplitContainer spc_Main;
        private System.Windows.Forms.SplitContainer spc_FinancialYearList;
        private System.Windows.Forms.SplitContainer spc_FinancialYear_Message;
        private System.Windows.Forms.SplitContainer spc_Message_Buttons;
        private System.Windows.Forms.Button butClose;
        private System.Windows.Forms.Button butArchive;
        private System.Windows.Forms.Button butClearLog;
        private System.Windows.Forms.Button butRefresh;

    }
}
