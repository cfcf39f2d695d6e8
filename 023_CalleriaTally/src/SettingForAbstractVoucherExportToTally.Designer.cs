namespace Calleria.Tally
{
    partial class SettingForAbstractVoucherExportToTally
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
            this.dgv_Abstract_Voucher_Type = new System.Windows.Forms.DataGridView();
            this.spc_Main = new System.Windows.Forms.SplitContainer();
            this.lbl_ReadOnlyMessage = new System.Windows.Forms.Label();
            this.but_Save = new System.Windows.Forms.Button();
            this.but_Close = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Abstract_Voucher_Type)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).BeginInit();
            this.spc_Main.Panel1.SuspendLayout();
            this.spc_Main.Panel2.SuspendLayout();
            this.spc_Main.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgv_Abstract_Voucher_Type
            // 
            this.dgv_Abstract_Voucher_Type.AllowUserToAddRows = false;
            this.dgv_Abstract_Voucher_Type.AllowUserToDeleteRows = false;
            this.dgv_Abstract_Voucher_Type.AllowUserToResizeColumns = false;
            this.dgv_Abstract_Voucher_Type.AllowUserToResizeRows = false;
            this.dgv_Abstract_Voucher_Type.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_Abstract_Voucher_Type.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_Abstract_Voucher_Type.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dgv_Abstract_Voucher_Type.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_Abstract_Voucher_Type.Location = new System.Drawing.Point(0, 0);
            this.dgv_Abstract_Voucher_Type.MultiSelect = false;
            this.dgv_Abstract_Voucher_Type.Name = "dgv_Abstract_Voucher_Type";
            this.dgv_Abstract_Voucher_Type.RowHeadersVisible = false;
            this.dgv_Abstract_Voucher_Type.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_Abstract_Voucher_Type.ShowCellErrors = false;
            this.dgv_Abstract_Voucher_Type.ShowCellToolTips = false;
            this.dgv_Abstract_Voucher_Type.ShowEditingIcon = false;
            this.dgv_Abstract_Voucher_Type.ShowRowErrors = false;
            this.dgv_Abstract_Voucher_Type.Size = new System.Drawing.Size(535, 300);
            this.dgv_Abstract_Voucher_Type.TabIndex = 0;
            // 
            // spc_Main
            // 
            this.spc_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Main.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.spc_Main.IsSplitterFixed = true;
            this.spc_Main.Location = new System.Drawing.Point(0, 0);
            this.spc_Main.Name = "spc_Main";
            this.spc_Main.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_Main.Panel1
            // 
            this.spc_Main.Panel1.Controls.Add(this.dgv_Abstract_Voucher_Type);
            // 
            // spc_Main.Panel2
            // 
            this.spc_Main.Panel2.Controls.Add(this.lbl_ReadOnlyMessage);
            this.spc_Main.Panel2.Controls.Add(this.but_Save);
            this.spc_Main.Panel2.Controls.Add(this.but_Close);
            this.spc_Main.Size = new System.Drawing.Size(535, 351);
            this.spc_Main.SplitterDistance = 300;
            this.spc_Main.SplitterWidth = 1;
            this.spc_Main.TabIndex = 1;
            // 
            // lbl_ReadOnlyMessage
            // 
            this.lbl_ReadOnlyMessage.BackColor = System.Drawing.Color.Tomato;
            this.lbl_ReadOnlyMessage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_ReadOnlyMessage.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbl_ReadOnlyMessage.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ReadOnlyMessage.Location = new System.Drawing.Point(0, 0);
            this.lbl_ReadOnlyMessage.Name = "lbl_ReadOnlyMessage";
            this.lbl_ReadOnlyMessage.Size = new System.Drawing.Size(350, 50);
            this.lbl_ReadOnlyMessage.TabIndex = 2;
            this.lbl_ReadOnlyMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbl_ReadOnlyMessage.Visible = false;
            // 
            // but_Save
            // 
            this.but_Save.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Save.Dock = System.Windows.Forms.DockStyle.Right;
            this.but_Save.Location = new System.Drawing.Point(352, 0);
            this.but_Save.Name = "but_Save";
            this.but_Save.Size = new System.Drawing.Size(91, 50);
            this.but_Save.TabIndex = 1;
            this.but_Save.Text = "Save";
            this.but_Save.UseVisualStyleBackColor = true;
            this.but_Save.Click += new System.EventHandler(this.button_Click);
            // 
            // but_Close
            // 
            this.but_Close.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Close.Dock = System.Windows.Forms.DockStyle.Right;
            this.but_Close.Location = new System.Drawing.Point(443, 0);
            this.but_Close.Name = "but_Close";
            this.but_Close.Size = new System.Drawing.Size(92, 50);
            this.but_Close.TabIndex = 0;
            this.but_Close.Text = "Close";
            this.but_Close.UseVisualStyleBackColor = true;
            this.but_Close.Click += new System.EventHandler(this.button_Click);
            // 
            // SettingForAbstractVoucherExportToTally
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(535, 351);
            this.ControlBox = false;
            this.Controls.Add(this.spc_Main);
            this.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingForAbstractVoucherExportToTally";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Setting For Abstract Voucher Export To Tally";
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Abstract_Voucher_Type)).EndInit();
            this.spc_Main.Panel1.ResumeLayout(false);
            this.spc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).EndInit();
            this.spc_Main.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.DataGridView dgv_Abstract_Voucher_Type;
        private System.Windows.Forms.SplitContainer spc_Main;
        private System.Windows.Forms.Button but_Save;
        private System.Windows.Forms.Button but_Close;
        private System.Windows.Forms.Label lbl_ReadOnlyMessage;
    }
}
