/*
 * Shows the rows of the vstplconfig view whose type is "checkbox" as editable check boxes, and
 * saves the changed ones through a stored procedure. The constructor builds the grid by hand. One
 * visible value column holds each check box, and hidden columns carry name, id, type and menuid
 * for the save. Each value cell's Tag keeps the value as loaded, and Save compares Value against
 * Tag to find edits. After a successful save the Tags are reset, so the next Save sends only newer
 * edits.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using Calleria.Tools.Common;

using GV = GarreDor.Common.GlobalVariables;

namespace Calleria.Shortcut {
    public class MultiCompanyConfiguration : Form {
        private System.ComponentModel.IContainer components = null;
        private SplitContainer spc_Main;
        private Button but_Close;
        private Button but_Save;
        private DataGridView dgv_Config;

        public MultiCompanyConfiguration() {
            InitializeComponent();

            Width = 483;
            Height = 263;

            GV.ReadINI();

            DataTable _dtConfig = SQLDT.dataTable(@"
                select caption, value, name, id, type, menuid
                from vstplconfig
            ", SQLConnection.getServerConnection(), 500);

            // A grid still bound to a DataSource cannot have its rows cleared, so the binding is
            // dropped first.
            dgv_Config.DataSource = null;
            dgv_Config.Rows.Clear();
            dgv_Config.Columns.Clear();

            // Column headers are hidden in the designer, so the caption goes in each row header
            // and only the value column is shown.
            DataGridViewColumn _dgvColumn = new DataGridViewTextBoxColumn();
            _dgvColumn.Name = "value";
            _dgvColumn.HeaderText = "value";
            dgv_Config.Columns.Add(_dgvColumn);
            dgv_Config.Columns["value"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            _dgvColumn = new DataGridViewTextBoxColumn();
            _dgvColumn.Name = "name";
            _dgvColumn.HeaderText = "name";
            _dgvColumn.Visible = false;
            dgv_Config.Columns.Add(_dgvColumn);

            _dgvColumn = new DataGridViewTextBoxColumn();
            _dgvColumn.Name = "id";
            _dgvColumn.HeaderText = "id";
            _dgvColumn.Visible = false;
            dgv_Config.Columns.Add(_dgvColumn);

            _dgvColumn = new DataGridViewTextBoxColumn();
            _dgvColumn.Name = "type";
            _dgvColumn.HeaderText = "type";
            _dgvColumn.Visible = false;
            dgv_Config.Columns.Add(_dgvColumn);

            _dgvColumn = new DataGridViewTextBoxColumn();
            _dgvColumn.Name = "menuid";
            _dgvColumn.HeaderText = "menuid";
            _dgvColumn.Visible = false;
            dgv_Config.Columns.Add(_dgvColumn);

            foreach (DataRow _dr in _dtConfig.Rows) {
                string _value = _dr["value"].ToString();
                string _name = _dr["name"].ToString();
                string _id = _dr["id"].ToString();
                string _type = _dr["type"].ToString();
                string _menuid = _dr["menuid"].ToString();

                // Rows of any other type are skipped and never reach Save.
                if (_dr["type"].ToString().ToLower().Equals("checkbox")) {
                    int _index = dgv_Config.Rows.Add();

                    DataGridViewCheckBoxCell _value_Cell = new DataGridViewCheckBoxCell();
                    // Only "0" maps to false; "1", "" or any other text maps to true.
                    _value_Cell.Value = _value.Equals("0") ? false : true;
                    _value_Cell.Tag = _value.Equals("0") ? false : true;
                    _value_Cell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

                    dgv_Config.Rows[_index].HeaderCell.Value = _dr["caption"].ToString();
                    // The text cell made by Rows.Add is swapped for a check box cell. Its Tag
                    // holds the loaded bool for the comparison in Save.
                    dgv_Config.Rows[_index].Cells["value"] = _value_Cell;
                    dgv_Config.Rows[_index].Cells["value"].ReadOnly = false;
                    dgv_Config.Rows[_index].Cells["name"].Value = _name;
                    dgv_Config.Rows[_index].Cells["id"].Value = _id;
                    dgv_Config.Rows[_index].Cells["type"].Value = _type;
                    dgv_Config.Rows[_index].Cells["menuid"].Value = _menuid;
                }
            }
        }

        private void but_Close_Click(object sender, EventArgs e) {
            this.Close();
        }

        /// <summary>
        /// Collects the changed rows into a table parameter and reports the outcome in a message
        /// box.
        /// </summary>
        private void but_Save_Click(object sender, EventArgs e) {
            try {
                string _errorMsg = "";

                DataTable _udt = new DataTable();
                _udt.Columns.Add("cmt_role_id", typeof(int));
                _udt.Columns.Add("cmt_config_name", typeof(string));
                _udt.Columns.Add("cmt_config_value", typeof(string));
                _udt.Columns.Add("cmt_config_type", typeof(string));

                bool _anyChanges = false;
                foreach (DataGridViewRow _dr in dgv_Config.Rows) {
                    // Both sides are bool ToString output, "True" or "False". If a row loaded with
                    // "0" (Tag false) is ticked, "True" differs from "False" and the row is
                    // queued.
                    string _changedVal = _dr.Cells["value"].Value.ToString();
                    string _originalVal = _dr.Cells["value"].Tag.ToString();

                    if (!_changedVal.Equals(_originalVal)) {
                        DataRow _tdr = _udt.NewRow();

                        // The column is int, so menuid text is converted on assignment;
                        // non-numeric text throws and the catch below shows it.
                        _tdr["cmt_role_id"] = _dr.Cells["menuid"].Value.ToString();
                        _tdr["cmt_config_name"] = _dr.Cells["name"].Value.ToString();
                        // A queued "True" is sent as "1" and "False" as "0", matching the loaded
                        // format.
                        _tdr["cmt_config_value"] = _changedVal.Equals("True") ? "1" : _changedVal.Equals("False") ? "0" : _changedVal;
                        // The hidden type column is not sent; the type is always an empty string.
                        _tdr["cmt_config_type"] = "";
                        _udt.Rows.Add(_tdr);
                        _anyChanges = true;
                    }
                }

                // Marks the queued rows as unchanged before the table is passed as @configmap.
                _udt.AcceptChanges();

                if (_anyChanges) {
                    List<GarreDor.Common.KeyValuePair> onlyInputParamMap = new List<GarreDor.Common.KeyValuePair>();
                    onlyInputParamMap.Add(new GarreDor.Common.KeyValuePair("@configmap", _udt));

                    // The procedure's message comes back through the @returnresult output
                    // parameter.
                    _errorMsg = (string)new GarreDor.Common.DatabaseUtil().ExecuteNonQueryProcedure(
                        "SaveGARBEVANConfigDetails", null, onlyInputParamMap, "@returnresult"
                    );

                    // Any message containing "Success" counts as saved. Any other text is thrown
                    // and shown by the catch.
                    if (_errorMsg.Contains("Success")) {
                        foreach (DataGridViewRow _savedRow in dgv_Config.Rows) {
                            // After this, Value equals Tag, so the same ticks are not sent again.
                            _savedRow.Cells["value"].Tag = _savedRow.Cells["value"].Value;
                        }
                        MessageBox.Show("Configuration Saved.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    } else {
                        throw new Exception(_errorMsg);
                    }
                } else {
                    MessageBox.Show("You have not any changes now.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            } catch (Exception _ex) {
                // On any failure the Tags stay unchanged, and the edits remain pending for another
                // Save.
                MessageBox.Show(_ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Disposes designer components before the base form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A fixed horizontal split puts the grid in the top panel and Save and Close in the
        /// bottom. The form has no control box.
        /// </summary>
        private void InitializeComponent() {
            this.spc_Main = new System.Windows.Forms.SplitContainer();
            this.dgv_Config = new System.Windows.Forms.DataGridView();
            this.but_Close = new System.Windows.Forms.Button();
            this.but_Save = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).BeginInit();
            this.spc_Main.Panel1.SuspendLayout();
            this.spc_Main.Panel2.SuspendLayout();
            this.spc_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Config)).BeginInit();
            this.SuspendLayout();
            // 
            // spc_Main
            // 
            this.spc_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Main.IsSplitterFixed = true;
            this.spc_Main.Location = new System.Drawing.Point(0, 0);
            this.spc_Main.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.spc_Main.Name = "spc_Main";
            this.spc_Main.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_Main.Panel1
            // 
            this.spc_Main.Panel1.Controls.Add(this.dgv_Config);
            // 
            // spc_Main.Panel2
            // 
            this.spc_Main.Panel2.Controls.Add(this.but_Close);
            this.spc_Main.Panel2.Controls.Add(this.but_Save);
            this.spc_Main.Size = new System.Drawing.Size(469, 227);
            this.spc_Main.SplitterDistance = 186;
            this.spc_Main.SplitterWidth = 1;
            this.spc_Main.TabIndex = 1;
            // 
            // dgv_Config
            // 
            this.dgv_Config.AllowUserToAddRows = false;
            this.dgv_Config.AllowUserToDeleteRows = false;
            this.dgv_Config.AllowUserToResizeColumns = false;
            this.dgv_Config.AllowUserToResizeRows = false;
            this.dgv_Config.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_Config.ColumnHeadersVisible = false;
            this.dgv_Config.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dgv_Config.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_Config.Location = new System.Drawing.Point(0, 0);
            this.dgv_Config.MultiSelect = false;
            this.dgv_Config.Name = "dgv_Config";
            this.dgv_Config.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
            this.dgv_Config.RowTemplate.Height = 35;
            this.dgv_Config.ShowCellErrors = false;
            this.dgv_Config.ShowCellToolTips = false;
            this.dgv_Config.ShowEditingIcon = false;
            this.dgv_Config.ShowRowErrors = false;
            this.dgv_Config.Size = new System.Drawing.Size(469, 186);
            this.dgv_Config.TabIndex = 0;
            // 
            // but_Close
            // 
            this.but_Close.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Close.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_Close.Location = new System.Drawing.Point(148, 0);
            this.but_Close.Margin = new System.Windows.Forms.Padding(4);
            this.but_Close.Name = "but_Close";
            this.but_Close.Size = new System.Drawing.Size(148, 40);
            this.but_Close.TabIndex = 5;
            this.but_Close.Text = "Close";
            this.but_Close.UseVisualStyleBackColor = true;
            this.but_Close.Click += new System.EventHandler(this.but_Close_Click);
            // 
            // but_Save
            // 
            this.but_Save.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Save.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_Save.Location = new System.Drawing.Point(0, 0);
            this.but_Save.Margin = new System.Windows.Forms.Padding(4);
            this.but_Save.Name = "but_Save";
            this.but_Save.Size = new System.Drawing.Size(148, 40);
            this.but_Save.TabIndex = 4;
            this.but_Save.Text = "Save";
            this.but_Save.UseVisualStyleBackColor = true;
            this.but_Save.Click += new System.EventHandler(this.but_Save_Click);
            // 
            // MultiCompanyConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(469, 227);
            this.ControlBox = false;
            this.Controls.Add(this.spc_Main);
            this.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "MultiCompanyConfiguration";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Multi Company Configuration";
            this.spc_Main.Panel1.ResumeLayout(false);
            this.spc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).EndInit();
            this.spc_Main.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Config)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
