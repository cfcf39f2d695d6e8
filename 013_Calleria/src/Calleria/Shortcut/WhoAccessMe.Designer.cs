namespace Calleria.Shortcut
{
    partial class WhoAccessMe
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WhoAccessMe));
            this.spc_Main = new System.Windows.Forms.SplitContainer();
            this.cb_ProgramName = new System.Windows.Forms.ComboBox();
            this.lbl_ProgramName = new System.Windows.Forms.Label();
            this.cb_Database = new System.Windows.Forms.ComboBox();
            this.lbl_DatabaseName = new System.Windows.Forms.Label();
            this.but_KillConnection = new System.Windows.Forms.Button();
            this.cb_SystemName = new System.Windows.Forms.ComboBox();
            this.lbl_SystemName = new System.Windows.Forms.Label();
            this.but_Refresh = new System.Windows.Forms.Button();
            this.dgv_WhoAccessMe = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).BeginInit();
            this.spc_Main.Panel1.SuspendLayout();
            this.spc_Main.Panel2.SuspendLayout();
            this.spc_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_WhoAccessMe)).BeginInit();
            this.SuspendLayout();
            // 
            // spc_Main
            // 
            this.spc_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Main.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_Main.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.spc_Main.IsSplitterFixed = true;
            this.spc_Main.Location = new System.Drawing.Point(0, 0);
            this.spc_Main.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.spc_Main.Name = "spc_Main";
            this.spc_Main.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_Main.Panel1
            // 
            this.spc_Main.Panel1.Controls.Add(this.cb_ProgramName);
            this.spc_Main.Panel1.Controls.Add(this.lbl_ProgramName);
            this.spc_Main.Panel1.Controls.Add(this.cb_Database);
            this.spc_Main.Panel1.Controls.Add(this.lbl_DatabaseName);
            this.spc_Main.Panel1.Controls.Add(this.but_KillConnection);
            this.spc_Main.Panel1.Controls.Add(this.cb_SystemName);
            this.spc_Main.Panel1.Controls.Add(this.lbl_SystemName);
            this.spc_Main.Panel1.Controls.Add(this.but_Refresh);
            // 
            // spc_Main.Panel2
            // 
            this.spc_Main.Panel2.Controls.Add(this.dgv_WhoAccessMe);
            this.spc_Main.Size = new System.Drawing.Size(1113, 366);
            this.spc_Main.SplitterDistance = 25;
            this.spc_Main.SplitterWidth = 1;
            this.spc_Main.TabIndex = 0;
            // 
            // cb_ProgramName
            // 
            this.cb_ProgramName.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cb_ProgramName.Dock = System.Windows.Forms.DockStyle.Left;
            this.cb_ProgramName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_ProgramName.FormattingEnabled = true;
            this.cb_ProgramName.Location = new System.Drawing.Point(856, 0);
            this.cb_ProgramName.Name = "cb_ProgramName";
            this.cb_ProgramName.Size = new System.Drawing.Size(199, 24);
            this.cb_ProgramName.TabIndex = 7;
            this.cb_ProgramName.SelectedIndexChanged += new System.EventHandler(this.ComboBox_SelectedIndexChanged);
            // 
            // lbl_ProgramName
            // 
            this.lbl_ProgramName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_ProgramName.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbl_ProgramName.Location = new System.Drawing.Point(741, 0);
            this.lbl_ProgramName.Name = "lbl_ProgramName";
            this.lbl_ProgramName.Size = new System.Drawing.Size(115, 25);
            this.lbl_ProgramName.TabIndex = 6;
            this.lbl_ProgramName.Text = "Program Name";
            this.lbl_ProgramName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_Database
            // 
            this.cb_Database.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cb_Database.Dock = System.Windows.Forms.DockStyle.Left;
            this.cb_Database.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Database.FormattingEnabled = true;
            this.cb_Database.Location = new System.Drawing.Point(542, 0);
            this.cb_Database.Name = "cb_Database";
            this.cb_Database.Size = new System.Drawing.Size(199, 24);
            this.cb_Database.TabIndex = 5;
            // 
            // lbl_DatabaseName
            // 
            this.lbl_DatabaseName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_DatabaseName.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbl_DatabaseName.Location = new System.Drawing.Point(422, 0);
            this.lbl_DatabaseName.Name = "lbl_DatabaseName";
            this.lbl_DatabaseName.Size = new System.Drawing.Size(120, 25);
            this.lbl_DatabaseName.TabIndex = 4;
            this.lbl_DatabaseName.Text = "Database Name";
            this.lbl_DatabaseName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // but_KillConnection
            // 
            this.but_KillConnection.BackColor = System.Drawing.Color.DarkKhaki;
            this.but_KillConnection.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_KillConnection.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_KillConnection.Location = new System.Drawing.Point(301, 0);
            this.but_KillConnection.Name = "but_KillConnection";
            this.but_KillConnection.Size = new System.Drawing.Size(121, 25);
            this.but_KillConnection.TabIndex = 8;
            this.but_KillConnection.Text = "Kill Connection";
            this.but_KillConnection.UseVisualStyleBackColor = false;
            this.but_KillConnection.Click += new System.EventHandler(this.but_KillConnection_Click);
            // 
            // cb_SystemName
            // 
            this.cb_SystemName.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cb_SystemName.Dock = System.Windows.Forms.DockStyle.Left;
            this.cb_SystemName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_SystemName.FormattingEnabled = true;
            this.cb_SystemName.Location = new System.Drawing.Point(107, 0);
            this.cb_SystemName.Name = "cb_SystemName";
            this.cb_SystemName.Size = new System.Drawing.Size(194, 24);
            this.cb_SystemName.TabIndex = 3;
            // 
            // lbl_SystemName
            // 
            this.lbl_SystemName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_SystemName.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbl_SystemName.Location = new System.Drawing.Point(0, 0);
            this.lbl_SystemName.Name = "lbl_SystemName";
            this.lbl_SystemName.Size = new System.Drawing.Size(107, 25);
            this.lbl_SystemName.TabIndex = 2;
            this.lbl_SystemName.Text = "Host Name";
            this.lbl_SystemName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // but_Refresh
            // 
            this.but_Refresh.BackColor = System.Drawing.Color.DarkKhaki;
            this.but_Refresh.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Refresh.Dock = System.Windows.Forms.DockStyle.Right;
            this.but_Refresh.Location = new System.Drawing.Point(1051, 0);
            this.but_Refresh.Name = "but_Refresh";
            this.but_Refresh.Size = new System.Drawing.Size(62, 25);
            this.but_Refresh.TabIndex = 1;
            this.but_Refresh.Text = "Refresh";
            this.but_Refresh.UseVisualStyleBackColor = false;
            this.but_Refresh.Click += new System.EventHandler(this.but_Refresh_Click);
            // 
            // dgv_WhoAccessMe
            // 
            this.dgv_WhoAccessMe.AllowUserToAddRows = false;
            this.dgv_WhoAccessMe.AllowUserToDeleteRows = false;
            this.dgv_WhoAccessMe.AllowUserToResizeColumns = false;
            this.dgv_WhoAccessMe.AllowUserToResizeRows = false;
            this.dgv_WhoAccessMe.BackgroundColor = System.Drawing.Color.White;
            this.dgv_WhoAccessMe.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_WhoAccessMe.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_WhoAccessMe.Location = new System.Drawing.Point(0, 0);
            this.dgv_WhoAccessMe.Name = "dgv_WhoAccessMe";
            this.dgv_WhoAccessMe.ReadOnly = true;
            this.dgv_WhoAccessMe.RowHeadersVisible = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.PeachPuff;
            this.dgv_WhoAccessMe.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_WhoAccessMe.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgv_WhoAccessMe.ShowCellErrors = false;
            this.dgv_WhoAccessMe.ShowEditingIcon = false;
            this.dgv_WhoAccessMe.ShowRowErrors = false;
            this.dgv_WhoAccessMe.Size = new System.Drawing.Size(1113, 340);
            this.dgv_WhoAccessMe.TabIndex = 0;
            // 
            // WhoAccessMe
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1113, 366);
            this.Controls.Add(this.spc_Main);
            this.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "WhoAccessMe";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Who Access Me";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Shown += new System.EventHandler(this.WhoAccessMe_Shown);
            this.spc_Main.Panel1.ResumeLayout(false);
            this.spc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).EndInit();
            this.spc_Main.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_WhoAccessMe)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer spc_Main;
        private System.Windows.Forms.DataGridView dgv_WhoAccessMe;
        private System.Windows.Forms.Button but_Refresh;
        private System.Windows.Forms.ComboBox cb_Database;
        private System.Windows.Forms.Label lbl_DatabaseName;
        private System.Windows.Forms.ComboBox cb_SystemName;
        private System.Windows.Forms.Label lbl_SystemName;
        private System.Windows.Forms.ComboBox cb_ProgramName;
        private System.Windows.Forms.Label lbl_ProgramName;
        private System.Windows.Forms.Button but_KillConnection;
    }
}
