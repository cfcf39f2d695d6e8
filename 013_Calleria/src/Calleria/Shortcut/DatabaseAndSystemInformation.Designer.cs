namespace Calleria.Shortcut
{
    partial class DatabaseAndSystemInformation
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseAndSystemInformation));
            this.spc_Main = new System.Windows.Forms.SplitContainer();
            this.dgv_Database = new System.Windows.Forms.DataGridView();
            this.dgv_SystemInfo = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).BeginInit();
            this.spc_Main.Panel1.SuspendLayout();
            this.spc_Main.Panel2.SuspendLayout();
            this.spc_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Database)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_SystemInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // spc_Main
            // 
            this.spc_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Main.Location = new System.Drawing.Point(0, 0);
            this.spc_Main.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.spc_Main.Name = "spc_Main";
            this.spc_Main.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_Main.Panel1
            // 
            this.spc_Main.Panel1.Controls.Add(this.dgv_Database);
            // 
            // spc_Main.Panel2
            // 
            this.spc_Main.Panel2.Controls.Add(this.dgv_SystemInfo);
            this.spc_Main.Size = new System.Drawing.Size(830, 480);
            this.spc_Main.SplitterDistance = 249;
            this.spc_Main.SplitterWidth = 5;
            this.spc_Main.TabIndex = 0;
            // 
            // dgv_Database
            // 
            this.dgv_Database.AllowUserToAddRows = false;
            this.dgv_Database.AllowUserToDeleteRows = false;
            this.dgv_Database.AllowUserToResizeColumns = false;
            this.dgv_Database.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.PaleGoldenrod;
            this.dgv_Database.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_Database.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_Database.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Khaki;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_Database.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_Database.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_Database.Location = new System.Drawing.Point(0, 0);
            this.dgv_Database.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dgv_Database.MultiSelect = false;
            this.dgv_Database.Name = "dgv_Database";
            this.dgv_Database.ReadOnly = true;
            this.dgv_Database.RowHeadersVisible = false;
            this.dgv_Database.RowTemplate.Height = 30;
            this.dgv_Database.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_Database.ShowCellErrors = false;
            this.dgv_Database.ShowEditingIcon = false;
            this.dgv_Database.ShowRowErrors = false;
            this.dgv_Database.Size = new System.Drawing.Size(830, 249);
            this.dgv_Database.TabIndex = 0;
            // 
            // dgv_SystemInfo
            // 
            this.dgv_SystemInfo.AllowUserToAddRows = false;
            this.dgv_SystemInfo.AllowUserToDeleteRows = false;
            this.dgv_SystemInfo.AllowUserToResizeColumns = false;
            this.dgv_SystemInfo.AllowUserToResizeRows = false;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.LightBlue;
            this.dgv_SystemInfo.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_SystemInfo.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_SystemInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_SystemInfo.ColumnHeadersVisible = false;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.PowderBlue;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_SystemInfo.DefaultCellStyle = dataGridViewCellStyle4;
            this.dgv_SystemInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_SystemInfo.Location = new System.Drawing.Point(0, 0);
            this.dgv_SystemInfo.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dgv_SystemInfo.MultiSelect = false;
            this.dgv_SystemInfo.Name = "dgv_SystemInfo";
            this.dgv_SystemInfo.ReadOnly = true;
            this.dgv_SystemInfo.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dgv_SystemInfo.RowTemplate.Height = 30;
            this.dgv_SystemInfo.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_SystemInfo.ShowCellErrors = false;
            this.dgv_SystemInfo.ShowEditingIcon = false;
            this.dgv_SystemInfo.ShowRowErrors = false;
            this.dgv_SystemInfo.Size = new System.Drawing.Size(830, 226);
            this.dgv_SystemInfo.TabIndex = 0;
            // 
            // DatabaseAndSystemInformation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(830, 480);
            this.Controls.Add(this.spc_Main);
            this.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatabaseAndSystemInformation";
            this.ShowInTaskbar = false;
            this.Text = "Database and System Information";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.spc_Main.Panel1.ResumeLayout(false);
            this.spc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).EndInit();
            this.spc_Main.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Database)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_SystemInfo)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer spc_Main;
        private System.Windows.Forms.DataGridView dgv_SystemInfo;
        private System.Windows.Forms.DataGridView dgv_Database;
    }
}
