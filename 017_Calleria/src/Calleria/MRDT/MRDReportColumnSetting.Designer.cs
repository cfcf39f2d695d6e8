using System;
using System.Windows.Forms;

namespace Calleria.MRDT
{
    partial class MRDReportColumnSetting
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
            this.spc_Company_Buttons = new System.Windows.Forms.SplitContainer();
            this.dgv_ColumnSetting = new System.Windows.Forms.DataGridView();
            this.but_SaveSetting = new System.Windows.Forms.Button();
            this.but_Close = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cb_CompanyName = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cb_ReportName = new System.Windows.Forms.ComboBox();
            this.spc_Main = new System.Windows.Forms.SplitContainer();
            this.spc_ReportList_Label = new System.Windows.Forms.SplitContainer();
            this.spc_Company_Label = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Company_Buttons)).BeginInit();
            this.spc_Company_Buttons.Panel1.SuspendLayout();
            this.spc_Company_Buttons.Panel2.SuspendLayout();
            this.spc_Company_Buttons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_ColumnSetting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).BeginInit();
            this.spc_Main.Panel1.SuspendLayout();
            this.spc_Main.Panel2.SuspendLayout();
            this.spc_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_ReportList_Label)).BeginInit();
            this.spc_ReportList_Label.Panel1.SuspendLayout();
            this.spc_ReportList_Label.Panel2.SuspendLayout();
            this.spc_ReportList_Label.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Company_Label)).BeginInit();
            this.spc_Company_Label.Panel1.SuspendLayout();
            this.spc_Company_Label.Panel2.SuspendLayout();
            this.spc_Company_Label.SuspendLayout();
            this.SuspendLayout();
            // 
            // spc_Company_Buttons
            // 
            this.spc_Company_Buttons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Company_Buttons.Location = new System.Drawing.Point(0, 0);
            this.spc_Company_Buttons.Margin = new System.Windows.Forms.Padding(5);
            this.spc_Company_Buttons.Name = "spc_Company_Buttons";
            this.spc_Company_Buttons.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_Company_Buttons.Panel1
            // 
            this.spc_Company_Buttons.Panel1.Controls.Add(this.dgv_ColumnSetting);
            // 
            // spc_Company_Buttons.Panel2
            // 
            this.spc_Company_Buttons.Panel2.Controls.Add(this.but_SaveSetting);
            this.spc_Company_Buttons.Panel2.Controls.Add(this.but_Close);
            this.spc_Company_Buttons.Size = new System.Drawing.Size(794, 453);
            this.spc_Company_Buttons.SplitterDistance = 410;
            this.spc_Company_Buttons.SplitterWidth = 1;
            this.spc_Company_Buttons.TabIndex = 1;
            // 
            // dgv_ColumnSetting
            // 
            this.dgv_ColumnSetting.AllowUserToAddRows = false;
            this.dgv_ColumnSetting.AllowUserToDeleteRows = false;
            this.dgv_ColumnSetting.AllowUserToResizeColumns = false;
            this.dgv_ColumnSetting.AllowUserToResizeRows = false;
            this.dgv_ColumnSetting.BackgroundColor = System.Drawing.Color.White;
            this.dgv_ColumnSetting.ColumnHeadersHeight = 30;
            this.dgv_ColumnSetting.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_ColumnSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dgv_ColumnSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_ColumnSetting.Location = new System.Drawing.Point(0, 0);
            this.dgv_ColumnSetting.Name = "dgv_ColumnSetting";
            this.dgv_ColumnSetting.RowHeadersVisible = false;
            this.dgv_ColumnSetting.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_ColumnSetting.ShowCellErrors = false;
            this.dgv_ColumnSetting.ShowCellToolTips = false;
            this.dgv_ColumnSetting.ShowEditingIcon = false;
            this.dgv_ColumnSetting.ShowRowErrors = false;
            this.dgv_ColumnSetting.Size = new System.Drawing.Size(794, 410);
            this.dgv_ColumnSetting.TabIndex = 0;
            this.dgv_ColumnSetting.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgv_ColumnSetting_KeyDown);
            this.dgv_ColumnSetting.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.dgv_ColumnSetting_MouseDoubleClick);
            // 
            // but_SaveSetting
            // 
            this.but_SaveSetting.BackColor = System.Drawing.Color.SkyBlue;
            this.but_SaveSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_SaveSetting.Dock = System.Windows.Forms.DockStyle.Right;
            this.but_SaveSetting.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_SaveSetting.Location = new System.Drawing.Point(506, 0);
            this.but_SaveSetting.Margin = new System.Windows.Forms.Padding(5);
            this.but_SaveSetting.Name = "but_SaveSetting";
            this.but_SaveSetting.Size = new System.Drawing.Size(144, 42);
            this.but_SaveSetting.TabIndex = 2;
            this.but_SaveSetting.Text = "&Save Setting";
            this.but_SaveSetting.UseVisualStyleBackColor = false;
            this.but_SaveSetting.Click += new System.EventHandler(this.but_SaveSetting_Click);
            // 
            // but_Close
            // 
            this.but_Close.BackColor = System.Drawing.Color.SkyBlue;
            this.but_Close.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Close.Dock = System.Windows.Forms.DockStyle.Right;
            this.but_Close.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_Close.Location = new System.Drawing.Point(650, 0);
            this.but_Close.Margin = new System.Windows.Forms.Padding(5);
            this.but_Close.Name = "but_Close";
            this.but_Close.Size = new System.Drawing.Size(144, 42);
            this.but_Close.TabIndex = 1;
            this.but_Close.Text = "Close";
            this.but_Close.UseVisualStyleBackColor = false;
            this.but_Close.Click += new System.EventHandler(this.but_Close_Click);
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 26);
            this.label1.TabIndex = 1;
            this.label1.Text = "M.R Name";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cb_CompanyName
            // 
            this.cb_CompanyName.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cb_CompanyName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cb_CompanyName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_CompanyName.FormattingEnabled = true;
            this.cb_CompanyName.Location = new System.Drawing.Point(0, 0);
            this.cb_CompanyName.Margin = new System.Windows.Forms.Padding(5);
            this.cb_CompanyName.Name = "cb_CompanyName";
            this.cb_CompanyName.Size = new System.Drawing.Size(287, 24);
            this.cb_CompanyName.TabIndex = 0;
            this.cb_CompanyName.SelectedIndexChanged += new System.EventHandler(this.cb_CompanyName_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 26);
            this.label2.TabIndex = 2;
            this.label2.Text = "Report Name";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cb_ReportName
            // 
            this.cb_ReportName.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cb_ReportName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cb_ReportName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_ReportName.FormattingEnabled = true;
            this.cb_ReportName.Location = new System.Drawing.Point(0, 0);
            this.cb_ReportName.Margin = new System.Windows.Forms.Padding(5);
            this.cb_ReportName.Name = "cb_ReportName";
            this.cb_ReportName.Size = new System.Drawing.Size(287, 24);
            this.cb_ReportName.TabIndex = 3;
            this.cb_ReportName.SelectedIndexChanged += new System.EventHandler(this.cb_ReportName_SelectedIndexChanged);
            // 
            // spc_Main
            // 
            this.spc_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Main.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_Main.IsSplitterFixed = true;
            this.spc_Main.Location = new System.Drawing.Point(0, 0);
            this.spc_Main.Margin = new System.Windows.Forms.Padding(5);
            this.spc_Main.Name = "spc_Main";
            this.spc_Main.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_Main.Panel1
            // 
            this.spc_Main.Panel1.Controls.Add(this.spc_ReportList_Label);
            this.spc_Main.Panel1.Controls.Add(this.spc_Company_Label);
            // 
            // spc_Main.Panel2
            // 
            this.spc_Main.Panel2.Controls.Add(this.spc_Company_Buttons);
            this.spc_Main.Size = new System.Drawing.Size(794, 480);
            this.spc_Main.SplitterDistance = 26;
            this.spc_Main.SplitterWidth = 1;
            this.spc_Main.TabIndex = 2;
            this.spc_Main.Resize += new System.EventHandler(this.spc_Main_Resize);
            // 
            // spc_ReportList_Label
            // 
            this.spc_ReportList_Label.Dock = System.Windows.Forms.DockStyle.Left;
            this.spc_ReportList_Label.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_ReportList_Label.IsSplitterFixed = true;
            this.spc_ReportList_Label.Location = new System.Drawing.Point(384, 0);
            this.spc_ReportList_Label.Name = "spc_ReportList_Label";
            // 
            // spc_ReportList_Label.Panel1
            // 
            this.spc_ReportList_Label.Panel1.Controls.Add(this.label2);
            // 
            // spc_ReportList_Label.Panel2
            // 
            this.spc_ReportList_Label.Panel2.Controls.Add(this.cb_ReportName);
            this.spc_ReportList_Label.Size = new System.Drawing.Size(384, 26);
            this.spc_ReportList_Label.SplitterDistance = 96;
            this.spc_ReportList_Label.SplitterWidth = 1;
            this.spc_ReportList_Label.TabIndex = 1;
            // 
            // spc_Company_Label
            // 
            this.spc_Company_Label.Dock = System.Windows.Forms.DockStyle.Left;
            this.spc_Company_Label.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_Company_Label.IsSplitterFixed = true;
            this.spc_Company_Label.Location = new System.Drawing.Point(0, 0);
            this.spc_Company_Label.Name = "spc_Company_Label";
            // 
            // spc_Company_Label.Panel1
            // 
            this.spc_Company_Label.Panel1.Controls.Add(this.label1);
            // 
            // spc_Company_Label.Panel2
            // 
            this.spc_Company_Label.Panel2.Controls.Add(this.cb_CompanyName);
            this.spc_Company_Label.Size = new System.Drawing.Size(384, 26);
            this.spc_Company_Label.SplitterDistance = 96;
            this.spc_Company_Label.SplitterWidth = 1;
            this.spc_Company_Label.TabIndex = 0;
            // 
            // MRDReportColumnSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.SlateGray;
            this.ClientSize = new System.Drawing.Size(794, 480);
            this.ControlBox = false;
            this.Controls.Add(this.spc_Main);
            this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MRDReportColumnSetting";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Data Report Column Setting";
            this.spc_Company_Buttons.Panel1.ResumeLayout(false);
            this.spc_Company_Buttons.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Company_Buttons)).EndInit();
            this.spc_Company_Buttons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_ColumnSetting)).EndInit();
            this.spc_Main.Panel1.ResumeLayout(false);
            this.spc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).EndInit();
            this.spc_Main.ResumeLayout(false);
            this.spc_ReportList_Label.Panel1.ResumeLayout(false);
            this.spc_ReportList_Label.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_ReportList_Label)).EndInit();
            this.spc_ReportList_Label.ResumeLayout(false);
            this.spc_Company_Label.Panel1.ResumeLayout(false);
            this.spc_Company_Label.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Company_Label)).EndInit();
            this.spc_Company_Label.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private SplitContainer spc_Company_Buttons;
        private Button but_Close;
        private Label label1;
        private ComboBox cb_CompanyName;
        private Label label2;
        private ComboBox cb_ReportName;
        private SplitContainer spc_Main;
        private Button but_SaveSetting;
        private DataGridView dgv_ColumnSetting;
        private SplitContainer spc_ReportList_Label;
        private SplitContainer spc_Company_Label;
    }
}
