/*
 * Compares summary figures returned by a remote HQ service with figures from a local stored
 * procedure in one grid. loadData reads the local settings row to build the service URL, posts to
 * it, and parses the JSON into dtSummary. It then appends outlet columns filled by matching ID
 * against local rows, renames the HQ columns and binds the grid sorted by Caption. The search box
 * filters dtSummary by Caption prefix. F5 in either control reloads the data and reapplies the
 * filter. dtSummary stays null until the first successful load.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using Calleria.Tools.Common;
using Calleria.DataSync;
using Newtonsoft.Json.Linq;

namespace Calleria.Shortcut
{
    public class HQvsOSDataCompareSummary : Form
    {
        /// <summary>
        /// Holds the merged HQ-and-outlet table; the search filter reads it and does nothing while
        /// it is null.
        /// </summary>
        DataTable dtSummary;
        private System.ComponentModel.IContainer components;
        private DataGridView dgv_HQvsOS;
        private SplitContainer spc_Main;
        private TextBox txt_Search;

        public HQvsOSDataCompareSummary()
        {
            InitializeComponent();
        }

        private void loadData() 
        {
            try
            {
                string baseUrl = string.Empty;
                int hodsCrmCustomerId = 0;
                int rmCustomerId = 0;
                decimal rmVersion = 0;
                int companyID = 0;
                // The search box is locked for the whole load and unlocked only on success, so
                // after a failure it remains read-only.
                txt_Search.ReadOnly = true;
                // The joins are on 1=1, so the result is every combination of rows across the
                // three tables. The loop below keeps only the last row's values; with no rows,
                // baseUrl stays empty.
                DataTable dt = SQLDT.dataTable("select (hods_base_url + '/HQSService.svc/hqvsosdatacomparesummary/' + cast(hods_crm_customer_id as varchar(10)) + '/' + cast(rm_customerid as varchar(10)) + '/' + rm_version + '/' + cast(cmp_id as varchar(2))) as url, hods_crm_customer_id, rm_customerid, rm_version, cmp_id from hq_outlet_datasync_setting as hods with(nolock) inner join registration_master as rm with(nolock) on 1=1 inner join company_master as cmp with(nolock) on 1=1", SQLConnection.getServerConnection(500,""), 500);

                foreach (DataRow dr in dt.Rows)
                {
                    baseUrl = dr["url"].ToString();
                    // A failed TryParse leaves the out value at 0.
                    int.TryParse(dr["hods_crm_customer_id"].ToString(), out hodsCrmCustomerId);
                    int.TryParse(dr["rm_customerid"].ToString(), out rmCustomerId);
                    decimal.TryParse(dr["rm_version"].ToString(), out rmVersion);
                    int.TryParse(dr["cmp_id"].ToString(), out companyID);
                }

                // All parameters travel in the URL path, so the POST body is just an empty JSON
                // object.
                string result = Calleria.DataSync.WebRequestProcess.WebAPIRequest(Calleria.DataSync.WebRequestProcess.contentType.Json, baseUrl.ToString(), string.Empty, Calleria.DataSync.WebRequestProcess.RequestMethod.Post, "{}", null);

                DataTable remoteResultTable = Calleria.DataSync.Convertion.jsonToDataTable(result);

                // The response is expected to parse into at least one row with "data" and
                // "exception" fields. A non-empty exception text is rethrown so it reaches the
                // catch block's message box.
                string data = remoteResultTable.Rows[0]["data"].ToString();

                string exception = remoteResultTable.Rows[0]["exception"].ToString();

                if (exception.Trim().Length > 0)
                {
                    throw new Exception(exception);
                }

                // The "data" field is itself JSON holding the summary rows, each expected to carry
                // ID, Caption, Count and Value.
                dtSummary = Calleria.DataSync.Convertion.nRowsJSONToDataTable(data);

                DataColumn dc = new DataColumn();
                dc.ColumnName = "Outlet Count";
                dc.Caption = "Outlet Count";
                dc.DataType = System.Type.GetType("System.Int32");
                dc.ReadOnly = false;
                // The defaults mean an HQ row with no local match shows 0 and an empty value.
                dc.DefaultValue = 0;

                dtSummary.Columns.Add(dc);

                dc = new DataColumn();
                dc.ColumnName = "Outlet Value";
                dc.Caption = "Outlet Value";
                dc.DataType = System.Type.GetType("System.String");
                dc.ReadOnly = false;
                dc.DefaultValue = string.Empty;

                dtSummary.Columns.Add(dc);

                DataTable dtLocal = SQLDT.dataTable(new List<object> { companyID }, "usp_hq_vs_os_data_compare_Summary", SQLConnection.getServerConnection(500, ""), 500);

                foreach (DataRow dr in dtSummary.Rows)
                { 
                    // select
                    int RecordID = Convert.ToInt32(dr["ID"].ToString());

                    // Example: RecordID 5 gives the filter "ID=5"; only the first matching local
                    // row is used.
                    DataRow[] drs = dtLocal.Select("ID=" + RecordID);

                    if (drs.Length > 0)
                    { 
                        int localCount=Convert.ToInt32(drs[0]["Count"].ToString());
                        string localvalue = drs[0]["Value"].ToString();
                        dr["Outlet Count"] =  localCount; 
                        dr["Outlet Value"] =  localvalue;
                    }
                }

                // Renamed after the merge so the grid headers tell HQ figures apart from outlet
                // figures.
                dtSummary.Columns["Count"].ColumnName = "HQ Count";
                dtSummary.Columns["Value"].ColumnName = "HQ Value";

                // Unbinding first lets Rows.Clear run, because rows of a bound grid cannot be
                // cleared directly.
                dgv_HQvsOS.DataSource = null;
                dgv_HQvsOS.Rows.Clear();

                dtSummary.DefaultView.Sort = "Caption ASC";

                dgv_HQvsOS.DataSource = dtSummary;
                txt_Search.ReadOnly = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        private void HQvsOSDataCompareSummary_Shown(object sender, EventArgs e)
        {
            loadData();
        }

        /// <summary>
        /// Escapes text for a DataTable LIKE filter: * % [ ] are wrapped in brackets and a single
        /// quote is doubled. Example: a%b'c becomes a[%]b''c.
        /// </summary>
        private static string escapeLikeValue(string value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                if (c == '*' || c == '%' || c == '[' || c == ']')
                    sb.Append('[').Append(c).Append(']');
                else if (c == '\'')
                    sb.Append("''");
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        private void txt_Search_KeyUp(object sender, KeyEventArgs e)
        {
            if (dtSummary != null)
            { 
                // Example: typing "Sal" gives "Caption like 'Sal%'", which matches captions
                // starting with Sal; blank text gives an empty filter, which returns every row.
                DataRow[] rows = dtSummary.Select(txt_Search.Text.Trim().Length > 0 ? "Caption like '" + escapeLikeValue(txt_Search.Text) + "%'" : "");
                // An empty result binds a column-only clone, so the headers stay visible instead
                // of the grid going blank.
                dgv_HQvsOS.DataSource = rows.Length > 0 ? rows.CopyToDataTable() : dtSummary.Clone();
            }
        }

        private void dgv_HQvsOS_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            { 
                loadData();
                // Reapplies the current search text to the freshly loaded table; passing null is
                // fine because the handler never reads its event arguments.
                txt_Search_KeyUp(txt_Search, null);
            }
        }

        private void txt_Search_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                loadData();
                txt_Search_KeyUp(txt_Search, null);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the search box sits in a 25 px top panel above the read-only,
        /// full-row-select grid. The key and Shown handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HQvsOSDataCompareSummary));
            this.dgv_HQvsOS = new System.Windows.Forms.DataGridView();
            this.spc_Main = new System.Windows.Forms.SplitContainer();
            this.txt_Search = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_HQvsOS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).BeginInit();
            this.spc_Main.Panel1.SuspendLayout();
            this.spc_Main.Panel2.SuspendLayout();
            this.spc_Main.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgv_HQvsOS
            // 
            this.dgv_HQvsOS.AllowUserToAddRows = false;
            this.dgv_HQvsOS.AllowUserToDeleteRows = false;
            this.dgv_HQvsOS.AllowUserToResizeColumns = false;
            this.dgv_HQvsOS.AllowUserToResizeRows = false;
            this.dgv_HQvsOS.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_HQvsOS.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Tan;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_HQvsOS.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_HQvsOS.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_HQvsOS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_HQvsOS.EnableHeadersVisualStyles = false;
            this.dgv_HQvsOS.Location = new System.Drawing.Point(0, 0);
            this.dgv_HQvsOS.Name = "dgv_HQvsOS";
            this.dgv_HQvsOS.ReadOnly = true;
            this.dgv_HQvsOS.RowHeadersVisible = false;
            this.dgv_HQvsOS.RowTemplate.Height = 30;
            this.dgv_HQvsOS.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_HQvsOS.ShowCellErrors = false;
            this.dgv_HQvsOS.ShowEditingIcon = false;
            this.dgv_HQvsOS.ShowRowErrors = false;
            this.dgv_HQvsOS.Size = new System.Drawing.Size(653, 305);
            this.dgv_HQvsOS.TabIndex = 0;
            this.dgv_HQvsOS.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgv_HQvsOS_KeyDown);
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
            this.spc_Main.Panel1.Controls.Add(this.txt_Search);
            // 
            // spc_Main.Panel2
            // 
            this.spc_Main.Panel2.Controls.Add(this.dgv_HQvsOS);
            this.spc_Main.Size = new System.Drawing.Size(653, 331);
            this.spc_Main.SplitterDistance = 25;
            this.spc_Main.SplitterWidth = 1;
            this.spc_Main.TabIndex = 1;
            // 
            // txt_Search
            // 
            this.txt_Search.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txt_Search.Location = new System.Drawing.Point(0, 0);
            this.txt_Search.Name = "txt_Search";
            this.txt_Search.Size = new System.Drawing.Size(653, 24);
            this.txt_Search.TabIndex = 0;
            this.txt_Search.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_Search_KeyDown);
            this.txt_Search.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txt_Search_KeyUp);
            // 
            // HQvsOSDataCompareSummary
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(653, 331);
            this.Controls.Add(this.spc_Main);
            this.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "HQvsOSDataCompareSummary";
            this.Text = "HQ vs OS Data Compare Summary [Press F5 Reload]";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Shown += new System.EventHandler(this.HQvsOSDataCompareSummary_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_HQvsOS)).EndInit();
            this.spc_Main.Panel1.ResumeLayout(false);
            this.spc_Main.Panel1.PerformLayout();
            this.spc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).EndInit();
            this.spc_Main.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
