/*
 * A Windows Forms dialog that shows one marketing-research company record and lets the user enter
 * a registration code for each active company against it. The constructor builds a fixed,
 * read-only key/value grid, fills it from the first row of a company-master query, then builds an
 * editable grid from a left join of active companies with their existing code mappings. Each
 * editable row carries hidden copies of its ids and its original code. On Save, rows whose code is
 * non-blank and differs from the original are written: an update when a mapping row already
 * exists, otherwise an insert.
 */
using System;
using System.Data;
using Calleria.Tools;
using Calleria.Tools.Common;
using System.Windows.Forms;
using Calleria.MRDT;

namespace Calleria.MRDT
{
    public class MRCompanySetting : Form
    {
        #region Declaration

        private static bool cbLoading;
        /// <summary>
        /// Row positions recorded by the constructor so Save can reach a row of the settings grid
        /// directly. They are static, so all instances share them, but every constructor adds the
        /// rows in the same order and writes the same values.
        /// </summary>
        private static int rowIdx_mcm_id;
        private static int rowIdx_mcm_name;
        private static int rowIdx_mcm_short_name;
        private static int rowIdx_mcm_dorrezo_skew;
        private static int rowIdx_mcm_dist_regcode;
        private static int rowIdx_mcm_delimiter;
        private static int rowIdx_mcm_folder_name;
        private static int rowIdx_mcm_with_zip;
        #endregion


        public MRCompanySetting(int MRC_ID)
        {
            // The designer controls must exist before the grids below are cleared and rebuilt.
            this.InitializeComponent();
            // Pins the form and grid sizes before any rows are added.
            MRCompanySetting_Resize(this, new EventArgs());
            try
            {
                //Set MRDT Setting.
                dgv_MRDTCompanySetting.DataSource = null;
                // Rows and columns are cleared so the grid is rebuilt from nothing each time the
                // form is constructed.
                dgv_MRDTCompanySetting.Rows.Clear();
                dgv_MRDTCompanySetting.Columns.Clear();
                // Three columns: a visible "Value", a hidden "FieldName" naming the source column
                // in the query result, and a hidden "OldValue" keeping the loaded value.
                DataGridViewColumn dgvColumn = new DataGridViewColumn();
                dgvColumn.Name = "Value";
                dgvColumn.CellTemplate = new DataGridViewTextBoxCell();
                dgvColumn.ValueType = typeof(string);
                dgvColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgv_MRDTCompanySetting.Columns.Add(dgvColumn);
                dgvColumn = new DataGridViewColumn();
                dgvColumn.Name = "FieldName";
                dgvColumn.CellTemplate = new DataGridViewTextBoxCell();
                dgvColumn.ValueType = typeof(string);
                dgvColumn.Visible = false;
                dgv_MRDTCompanySetting.Columns.Add(dgvColumn);
                dgvColumn = new DataGridViewColumn();
                dgvColumn.Name = "OldValue";
                dgvColumn.CellTemplate = new DataGridViewTextBoxCell();
                dgvColumn.ValueType = typeof(string);
                dgvColumn.Visible = false;
                dgv_MRDTCompanySetting.Columns.Add(dgvColumn);
                // Each setting row follows the same pattern: add the row, remember its index, set
                // the caption in the row header, lock the value cell, and store the query column
                // it maps to in FieldName.
                int RowIdx = dgv_MRDTCompanySetting.Rows.Add();
                rowIdx_mcm_id = RowIdx;
                dgv_MRDTCompanySetting.Rows[RowIdx].HeaderCell.Value = "Code";
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["Value"].Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["Value"].ReadOnly = true;
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["Value"].Value = "";
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["FieldName"].Value = "mcm_id";
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["OldValue"].Value = "";
                RowIdx = dgv_MRDTCompanySetting.Rows.Add();
                rowIdx_mcm_name = RowIdx;
                dgv_MRDTCompanySetting.Rows[RowIdx].HeaderCell.Value = "Name";
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["Value"].Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["Value"].ReadOnly = true;
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["Value"].Value = "";
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["FieldName"].Value = "mcm_name";
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["OldValue"].Value = "";
                RowIdx = dgv_MRDTCompanySetting.Rows.Add();
                rowIdx_mcm_short_name = RowIdx;
                dgv_MRDTCompanySetting.Rows[RowIdx].HeaderCell.Value = "Short Name";
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["Value"].Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["Value"].ReadOnly = true;
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["Value"].Value = "";
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["FieldName"].Value = "mcm_short_name";
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["OldValue"].Value = "";
                RowIdx = dgv_MRDTCompanySetting.Rows.Add();
                rowIdx_mcm_dorrezo_skew = RowIdx;
                dgv_MRDTCompanySetting.Rows[RowIdx].HeaderCell.Value = "DORREZO Skew Code";
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["Value"].Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["Value"].ReadOnly = true;
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["Value"].Value = "";
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["FieldName"].Value = "mcm_dorrezo_skew";
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["OldValue"].Value = "";
                RowIdx = dgv_MRDTCompanySetting.Rows.Add();
                rowIdx_mcm_delimiter = RowIdx;
                dgv_MRDTCompanySetting.Rows[RowIdx].HeaderCell.Value = "Column Delimiter";
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["Value"].Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["Value"].ReadOnly = true;
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["Value"].Value = "";
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["FieldName"].Value = "mcm_delimiter";
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["OldValue"].Value = "";
                RowIdx = dgv_MRDTCompanySetting.Rows.Add();
                rowIdx_mcm_folder_name = RowIdx;
                dgv_MRDTCompanySetting.Rows[RowIdx].HeaderCell.Value = "Folder Name";
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["Value"].Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["Value"].ReadOnly = true;
                // Wrapping lets a long folder name show on several lines.
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["Value"].Style.WrapMode = DataGridViewTriState.True;
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["Value"].Value = "";
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["FieldName"].Value = "mcm_folder_name";
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["OldValue"].Value = "";
                RowIdx = dgv_MRDTCompanySetting.Rows.Add();
                rowIdx_mcm_with_zip = RowIdx;
                dgv_MRDTCompanySetting.Rows[RowIdx].HeaderCell.Value = "Allow Zip";
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["Value"].ReadOnly = true;
                // The value cell of this row is replaced by a check box cell, so this row shows a
                // tick instead of text.
                DataGridViewCheckBoxCell dgvCheckBox = new DataGridViewCheckBoxCell();
                dgvCheckBox.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dgvCheckBox.Value = false;
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["Value"] = dgvCheckBox;
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["FieldName"].Value = "mcm_with_zip";
                dgv_MRDTCompanySetting.Rows[RowIdx].Cells["OldValue"].Value = "";
                //Set MRDT Setting.

                //Set Company For MRDT Registration Code.
                string sqlSTR = "select mcm_id, mcm_name, mcm_short_name, mcm_dorrezo_skew, mcm_delimiter, mcm_folder_name, mcm_with_zip, mcm_ts_date from mrdt_company_master where mcm_id" + (MRC_ID > 0 ? "=" + MRC_ID.ToString() : ">0");
                DataTable dt = new DataTable();
                dt = SQLDT.dataTable(sqlSTR, SQLConnection.getServerConnection(500, ""), 500);
                // If the query returns no rows, this indexing throws and the catch below shows the
                // message.
                DataRow dr = dt.Rows[0];
                // Each FieldName must match a column selected above, or the lookup in dr throws.
                // The same text goes into Value and OldValue, so the grid starts with no
                // difference between them.
                foreach (DataGridViewRow dgvRow in dgv_MRDTCompanySetting.Rows)
                {
                    dgvRow.Cells["value"].Value = dr[dgvRow.Cells["FieldName"].Value.ToString()].ToString();
                    dgvRow.Cells["OldValue"].Value = dr[dgvRow.Cells["FieldName"].Value.ToString()].ToString();
                }
                //Set Company For MRDT Registration Code.

                //Set MRDT Register ID for the Selected Companies.
                DataTable dtCompanyAndRegsiterID = SQLDT.dataTable("select cmp_name, isnull(mcmrc_dist_regcode,'') as mcmrc_dist_regcode, isnull(mcmrc_dist_regcode,'') as oldmcmrc_dist_regcode, cmp_id, isnull(mcmrc_id,0) as mcmrc_id, isnull(mcmrc_mcm_id,0) as mcmrc_mcm_id, isnull(mcmrc_companyid,0) as mcmrc_companyid, isnull(mcmrc_created_date,'1900-01-01') as mcmrc_created_date from company_master as cm left join mrdt_company_map_register_code as mcmrc on mcmrc.mcmrc_companyid=cm.cmp_id and isnull(mcmrc_mcm_id,0)=" + Convert.ToInt32(dr["mcm_id"]) + " where cmp_ActiveMode=1", SQLConnection.getServerConnection(500, ""), 500);
                // Widened from the designer value so the company names in the row headers fit.
                dgv_CompanySetting.RowHeadersWidth = 300;
                foreach (DataColumn dgvCol in dtCompanyAndRegsiterID.Columns)
                {
                    dgvColumn = new DataGridViewColumn();
                    dgvColumn.Name = dgvCol.ColumnName;
                    dgvColumn.ReadOnly = true;
                    dgvColumn.CellTemplate = new DataGridViewTextBoxCell();
                    dgvColumn.ValueType = dgvCol.DataType;
                    dgvColumn.Visible = false;
                    // Only the registration code column is shown and editable. The rest stay
                    // hidden and carry the ids and the original code for Save.
                    if (dgvCol.ColumnName.Equals("mcmrc_dist_regcode"))
                    {
                        dgvColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                        dgvColumn.Visible = true;
                        dgvColumn.ReadOnly = false;
                    }
                    dgv_CompanySetting.Columns.Add(dgvColumn);
                }
                foreach (DataRow dtRow in dtCompanyAndRegsiterID.Rows)
                {
                    int dgvRowIndex = dgv_CompanySetting.Rows.Add();
                    foreach (DataColumn dtCol in dtCompanyAndRegsiterID.Columns)
                    {
                        // The company name appears as the row header, and it is also stored in its
                        // hidden column.
                        if (dtCol.ColumnName.Equals("cmp_name")) { dgv_CompanySetting.Rows[dgvRowIndex].HeaderCell.Value = dtRow[dtCol.ColumnName].ToString(); }
                        // All values are stored as strings, so Save converts the ids back with
                        // Convert.ToInt32.
                        dgv_CompanySetting.Rows[dgvRowIndex].Cells[dtCol.ColumnName].Value = dtRow[dtCol.ColumnName].ToString();
                    }
                }
                //Set MRDT Register ID for the Selected Companies.
            }
            catch (Exception ex)
            {
                // On any failure the form still opens, with whatever rows were filled before the
                // error.
                MessageBox.Show(ex.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Closes the dialog without writing anything.
        /// </summary>
        private void but_Close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs two passes over the company grid. The first only decides whether anything is worth
        /// saving. The second writes each qualifying row as its own command, so an exception
        /// partway through leaves the earlier rows already written.
        /// </summary>
        private void but_Save_Click(object sender, EventArgs e)
        {
            try
            {
                //For Validation
                bool ChangeDetected = false;
                for(int loop = 0;loop < dgv_CompanySetting.Rows.Count; loop++)
                {
                    object mcmrc_dist_regcode = dgv_CompanySetting.Rows[loop].Cells["mcmrc_dist_regcode"].Value;
                    object oldmcmrc_dist_regcode = dgv_CompanySetting.Rows[loop].Cells["oldmcmrc_dist_regcode"].Value;
                    // Both DBNull and text are reduced to strings, so the comparison below works
                    // on either.
                    if (mcmrc_dist_regcode == DBNull.Value) { mcmrc_dist_regcode = ""; }
                    if (oldmcmrc_dist_regcode == DBNull.Value) { oldmcmrc_dist_regcode = ""; }
                    // A row counts as changed only if its new code is non-blank and differs from
                    // the original. A cleared code never counts, so a mapping cannot be emptied
                    // from this form.
                    if ((mcmrc_dist_regcode.ToString().Trim().Length>0) && (!mcmrc_dist_regcode.ToString().Equals(oldmcmrc_dist_regcode.ToString())))
                    {
                        ChangeDetected = true;
                    }
                }
                if(!ChangeDetected)
                {
                    MessageBox.Show("No changes for " + this.dgv_MRDTCompanySetting.Rows[rowIdx_mcm_dist_regcode].HeaderCell.Value.ToString(), "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The company id is read from the Code row of the settings grid, which the
                // constructor filled from the query.
                int mcm_id = Convert.ToInt32(dgv_MRDTCompanySetting.Rows[rowIdx_mcm_id].Cells["Value"].Value.ToString());
                foreach (DataGridViewRow dgvRow in dgv_CompanySetting.Rows)
                {
                    object mcmrc_dist_regcode = dgvRow.Cells["mcmrc_dist_regcode"].Value;
                    object oldmcmrc_dist_regcode = dgvRow.Cells["oldmcmrc_dist_regcode"].Value;
                    if (mcmrc_dist_regcode == DBNull.Value) { mcmrc_dist_regcode = ""; }
                    if (oldmcmrc_dist_regcode == DBNull.Value) { oldmcmrc_dist_regcode = ""; }
                    // This check trims both sides, so a value that differs only by surrounding
                    // spaces is not written. For example, "AB " against "AB" is skipped here even
                    // though the first pass counted it.
                    if ((mcmrc_dist_regcode.ToString().Trim().Length > 0) && (!mcmrc_dist_regcode.ToString().Trim().Equals(oldmcmrc_dist_regcode.ToString().Trim())))
                    {
                        int mcmrc_mcr_id = Convert.ToInt32(dgvRow.Cells["mcmrc_id"].Value.ToString());
                        int mcmrc_cmp_id = Convert.ToInt32(dgvRow.Cells["cmp_id"].Value.ToString());
                        // Single quotes are doubled because the value is placed inside a quoted
                        // SQL literal.
                        string safe_dist_regcode = mcmrc_dist_regcode.ToString().Replace("'", "''");
                        // An mcmrc_id above 0 means the join found an existing mapping row. A
                        // value of 0 came from isnull for a company without a mapping.
                        if (mcmrc_mcr_id > 0)
                        {
                            // The update also resets the created date to the server's current
                            // time.
                            SQLCMD.executeNonQuery("update mrdt_company_map_register_code set mcmrc_created_date=getdate(), mcmrc_dist_regcode='" + safe_dist_regcode + "' where mcmrc_id=" + mcmrc_mcr_id, SQLConnection.getServerConnection(500, ""), 50);
                        }
                        else
                        {
                            // New mappings link the company id from the Code row with this row's
                            // company id.
                            SQLCMD.executeNonQuery("insert into mrdt_company_map_register_code(mcmrc_mcm_id, mcmrc_companyid, mcmrc_dist_regcode, mcmrc_created_date) values(" + mcm_id + "," + mcmrc_cmp_id + ",'" + safe_dist_regcode + "',getdate())", SQLConnection.getServerConnection(500, ""), 50);
                        }
                    }
                }
                MessageBox.Show("Saved.", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The form closes after saving, so the grid never needs to refresh its original
                // values.
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Sets the form and grid sizes to fixed pixel values. Because it runs on every Resize
        /// event, any attempt to resize the form is immediately overridden.
        /// </summary>
        private void MRCompanySetting_Resize(object sender, EventArgs e)
        {
            this.Width = 541;
            this.Height = 394;
            spc_Main.SplitterDistance = 329;
            dgv_MRDTCompanySetting.Width = 531;
            dgv_MRDTCompanySetting.Height = 179;
            dgv_CompanySetting.Width = 531;
            dgv_CompanySetting.Height = 150;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer-created components are released only on an explicit dispose, and only when
            // the container was created.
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
            this.spc_Main = new System.Windows.Forms.SplitContainer();
            this.dgv_CompanySetting = new System.Windows.Forms.DataGridView();
            this.lblCompanyRegisterTitle = new System.Windows.Forms.Label();
            this.dgv_MRDTCompanySetting = new System.Windows.Forms.DataGridView();
            this.but_Close = new System.Windows.Forms.Button();
            this.but_Save = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).BeginInit();
            this.spc_Main.Panel1.SuspendLayout();
            this.spc_Main.Panel2.SuspendLayout();
            this.spc_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_CompanySetting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_MRDTCompanySetting)).BeginInit();
            this.SuspendLayout();
            // 
            // spc_Main
            // 
            this.spc_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Main.Location = new System.Drawing.Point(0, 0);
            this.spc_Main.Name = "spc_Main";
            this.spc_Main.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_Main.Panel1
            // 
            this.spc_Main.Panel1.Controls.Add(this.dgv_CompanySetting);
            this.spc_Main.Panel1.Controls.Add(this.lblCompanyRegisterTitle);
            this.spc_Main.Panel1.Controls.Add(this.dgv_MRDTCompanySetting);
            // 
            // spc_Main.Panel2
            // 
            this.spc_Main.Panel2.Controls.Add(this.but_Close);
            this.spc_Main.Panel2.Controls.Add(this.but_Save);
            this.spc_Main.Size = new System.Drawing.Size(523, 354);
            this.spc_Main.SplitterDistance = 321;
            this.spc_Main.SplitterWidth = 1;
            this.spc_Main.TabIndex = 1;
            // 
            // dgv_CompanySetting
            // 
            this.dgv_CompanySetting.AllowUserToAddRows = false;
            this.dgv_CompanySetting.AllowUserToDeleteRows = false;
            this.dgv_CompanySetting.AllowUserToResizeColumns = false;
            this.dgv_CompanySetting.AllowUserToResizeRows = false;
            this.dgv_CompanySetting.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_CompanySetting.ColumnHeadersVisible = false;
            this.dgv_CompanySetting.Dock = System.Windows.Forms.DockStyle.Top;
            this.dgv_CompanySetting.Location = new System.Drawing.Point(0, 210);
            this.dgv_CompanySetting.MultiSelect = false;
            this.dgv_CompanySetting.Name = "dgv_CompanySetting";
            this.dgv_CompanySetting.RowHeadersWidth = 145;
            this.dgv_CompanySetting.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgv_CompanySetting.RowTemplate.Height = 30;
            this.dgv_CompanySetting.ShowCellErrors = false;
            this.dgv_CompanySetting.ShowEditingIcon = false;
            this.dgv_CompanySetting.ShowRowErrors = false;
            this.dgv_CompanySetting.Size = new System.Drawing.Size(523, 111);
            this.dgv_CompanySetting.TabIndex = 1;
            // 
            // lblCompanyRegisterTitle
            // 
            this.lblCompanyRegisterTitle.BackColor = System.Drawing.Color.Thistle;
            this.lblCompanyRegisterTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCompanyRegisterTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCompanyRegisterTitle.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCompanyRegisterTitle.Location = new System.Drawing.Point(0, 179);
            this.lblCompanyRegisterTitle.Name = "lblCompanyRegisterTitle";
            this.lblCompanyRegisterTitle.Size = new System.Drawing.Size(523, 31);
            this.lblCompanyRegisterTitle.TabIndex = 2;
            this.lblCompanyRegisterTitle.Text = "Company wise MRDT Register Code Entry";
            this.lblCompanyRegisterTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dgv_MRDTCompanySetting
            // 
            this.dgv_MRDTCompanySetting.AllowUserToAddRows = false;
            this.dgv_MRDTCompanySetting.AllowUserToDeleteRows = false;
            this.dgv_MRDTCompanySetting.AllowUserToResizeColumns = false;
            this.dgv_MRDTCompanySetting.AllowUserToResizeRows = false;
            this.dgv_MRDTCompanySetting.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_MRDTCompanySetting.ColumnHeadersVisible = false;
            this.dgv_MRDTCompanySetting.Dock = System.Windows.Forms.DockStyle.Top;
            this.dgv_MRDTCompanySetting.Location = new System.Drawing.Point(0, 0);
            this.dgv_MRDTCompanySetting.MultiSelect = false;
            this.dgv_MRDTCompanySetting.Name = "dgv_MRDTCompanySetting";
            this.dgv_MRDTCompanySetting.RowHeadersWidth = 160;
            this.dgv_MRDTCompanySetting.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgv_MRDTCompanySetting.RowTemplate.Height = 25;
            this.dgv_MRDTCompanySetting.ShowCellErrors = false;
            this.dgv_MRDTCompanySetting.ShowEditingIcon = false;
            this.dgv_MRDTCompanySetting.ShowRowErrors = false;
            this.dgv_MRDTCompanySetting.Size = new System.Drawing.Size(523, 179);
            this.dgv_MRDTCompanySetting.TabIndex = 0;
            // 
            // but_Close
            // 
            this.but_Close.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Close.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_Close.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_Close.Location = new System.Drawing.Point(268, 0);
            this.but_Close.Name = "but_Close";
            this.but_Close.Size = new System.Drawing.Size(268, 32);
            this.but_Close.TabIndex = 1;
            this.but_Close.Text = "Close";
            this.but_Close.UseVisualStyleBackColor = true;
            this.but_Close.Click += new System.EventHandler(this.but_Close_Click);
            // 
            // but_Save
            // 
            this.but_Save.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Save.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_Save.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_Save.Location = new System.Drawing.Point(0, 0);
            this.but_Save.Name = "but_Save";
            this.but_Save.Size = new System.Drawing.Size(268, 32);
            this.but_Save.TabIndex = 0;
            this.but_Save.Text = "Save";
            this.but_Save.UseVisualStyleBackColor = true;
            this.but_Save.Click += new System.EventHandler(this.but_Save_Click);
            // 
            // MRCompanySetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSlateGray;
            this.ClientSize = new System.Drawing.Size(523, 354);
            this.ControlBox = false;
            this.Controls.Add(this.spc_Main);
            this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "MRCompanySetting";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Marketing Research Company Setting";
            this.Resize += new System.EventHandler(this.MRCompanySetting_Resize);
            this.spc_Main.Panel1.ResumeLayout(false);
            this.spc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).EndInit();
            this.spc_Main.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_CompanySetting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_MRDTCompanySetting)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Container and controls created by InitializeComponent. The two grids are rebuilt by the
        /// constructor and read again by Save.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dgv_MRDTCompanySetting;
        private System.Windows.Forms.SplitContainer spc_Main;
        private System.Windows.Forms.Button but_Close;
        private System.Windows.Forms.Button but_Save;
        private System.Windows.Forms.DataGridView dgv_CompanySetting;
        private System.Windows.Forms.Label lblCompanyRegisterTitle;
    }
}
