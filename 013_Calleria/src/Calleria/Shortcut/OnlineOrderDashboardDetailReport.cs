/*
 * Shows a DataTable in a read-only grid, filters its rows by a substring typed for one chosen
 * column, and shows the current cell's value in a side pane. The constructor fills the column
 * picker and binds the table. Each text change rebuilds the table's DefaultView row filter. Clicks
 * and key releases in the grid refresh the side pane, indenting the value as JSON when Json.NET
 * can read it. Resizing widens the search box and gives the grid three quarters of the split
 * width.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.IO;


namespace Calleria.Shortcut
{
    public class OnlineOrderDashboardDetailReport : Form
    {
        private IContainer components = null;
        private DataGridView dgv_DetailReport;
        private SplitContainer spc_Search_Grid;
        private TextBox txt_Search;
        private ComboBox cb_ColumnNameSearch;
        private SplitContainer spc_dgv_DetailReport_Content;
        private RichTextBox rtb_DisplayContent;
        private SplitContainer spc_Grid_BottomSpace;

        public OnlineOrderDashboardDetailReport(DataTable dt)
        {
            InitializeComponent();

            try
            {
                foreach (DataColumn d in dt.Columns)
                {
                    cb_ColumnNameSearch.Items.Add(d.ColumnName);
                }
                // With no columns, setting SelectedIndex to 0 throws, and the empty catch leaves
                // the grid with no data source.
                cb_ColumnNameSearch.SelectedIndex = 0;
                dgv_DetailReport.DataSource = dt;
            }
            catch (Exception)
            {

            }
        }

        private void OnlineOrderDashboardDetailReport_Resize(object sender, EventArgs e)
        {
            try
            {
                // Stretches the box from its left edge, which sits beside the column picker, to
                // the form's right edge.
                txt_Search.Width = this.Width - txt_Search.Left;
                // For a split 800 wide, the distance is 800 - 200 = 600, so the grid keeps three
                // quarters.
                spc_dgv_DetailReport_Content.SplitterDistance = spc_dgv_DetailReport_Content.Width - (spc_dgv_DetailReport_Content.Width / 4);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The chosen column is converted to text so that numbers and dates can also match with
        /// LIKE '%…%'. Single quotes are doubled, so typing it's filters on '%it''s%'. A filter the
        /// DataView rejects is reported in a message box.
        /// </summary>
        private void txt_Search_TextChanged(object sender, EventArgs e)
        {
            try
            {
                ((DataTable)(dgv_DetailReport.DataSource)).DefaultView.RowFilter = string.Format(" Convert([" + cb_ColumnNameSearch.Text + "], 'System.String') like '%{0}%'", txt_Search.Text.Trim().Replace("'", "''"));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void dgv_DetailReport_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            displayContent();
        }
    
        private void dgv_DetailReport_KeyUp(object sender, KeyEventArgs e)
        {
            displayContent();
        }

        private void displayContent()
        {
            if (dgv_DetailReport.CurrentCell != null)
            {
                string text = dgv_DetailReport.CurrentCell.Value.ToString();

                try
                {
                    using (StringReader stringReader = new StringReader(text))
                    {
                        using (StringWriter stringWriter = new StringWriter())
                        {
                            JsonTextReader jsonReader = new JsonTextReader(stringReader);
                            JsonTextWriter jsonWriter = new JsonTextWriter(stringWriter) { Formatting = Formatting.Indented };
                            // Copies the whole token tree from the reader and writes it back out
                            // with indentation.
                            jsonWriter.WriteToken(jsonReader);

                            rtb_DisplayContent.Text = stringWriter.ToString();
                        }
                    }
                }
                catch (Exception)
                {
                    // When the reader throws, the pane shows the raw cell text.
                    rtb_DisplayContent.Text = text;
                }

                // Appends three blank lines after the content.
                rtb_DisplayContent.Text = rtb_DisplayContent.Text + Environment.NewLine + Environment.NewLine + Environment.NewLine;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.dgv_DetailReport = new System.Windows.Forms.DataGridView();
            this.spc_Search_Grid = new System.Windows.Forms.SplitContainer();
            this.txt_Search = new System.Windows.Forms.TextBox();
            this.cb_ColumnNameSearch = new System.Windows.Forms.ComboBox();
            this.spc_Grid_BottomSpace = new System.Windows.Forms.SplitContainer();
            this.spc_dgv_DetailReport_Content = new System.Windows.Forms.SplitContainer();
            this.rtb_DisplayContent = new System.Windows.Forms.RichTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_DetailReport)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Search_Grid)).BeginInit();
            this.spc_Search_Grid.Panel1.SuspendLayout();
            this.spc_Search_Grid.Panel2.SuspendLayout();
            this.spc_Search_Grid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Grid_BottomSpace)).BeginInit();
            this.spc_Grid_BottomSpace.Panel1.SuspendLayout();
            this.spc_Grid_BottomSpace.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_dgv_DetailReport_Content)).BeginInit();
            this.spc_dgv_DetailReport_Content.Panel1.SuspendLayout();
            this.spc_dgv_DetailReport_Content.Panel2.SuspendLayout();
            this.spc_dgv_DetailReport_Content.SuspendLayout();
            this.SuspendLayout();
            // dgv_DetailReport
            this.dgv_DetailReport.AllowUserToAddRows = false;
            this.dgv_DetailReport.AllowUserToDeleteRows = false;
            this.dgv_DetailReport.AllowUserToResizeColumns = false;
            this.dgv_DetailReport.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Peru;
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            this.dgv_DetailReport.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_DetailReport.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_DetailReport.ColumnHeadersHeight = 30;
            this.dgv_DetailReport.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_DetailReport.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dgv_DetailReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_DetailReport.Location = new System.Drawing.Point(0, 0);
            this.dgv_DetailReport.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dgv_DetailReport.MultiSelect = false;
            this.dgv_DetailReport.Name = "dgv_DetailReport";
            this.dgv_DetailReport.ReadOnly = true;
            this.dgv_DetailReport.RowHeadersVisible = false;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.SandyBrown;
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            this.dgv_DetailReport.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_DetailReport.RowTemplate.Height = 30;
            this.dgv_DetailReport.ShowCellErrors = false;
            this.dgv_DetailReport.ShowEditingIcon = false;
            this.dgv_DetailReport.ShowRowErrors = false;
            this.dgv_DetailReport.Size = new System.Drawing.Size(467, 309);
            this.dgv_DetailReport.TabIndex = 0;
            this.dgv_DetailReport.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_DetailReport_CellClick);
            this.dgv_DetailReport.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dgv_DetailReport_KeyUp);
            // spc_Search_Grid
            this.spc_Search_Grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Search_Grid.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_Search_Grid.IsSplitterFixed = true;
            this.spc_Search_Grid.Location = new System.Drawing.Point(0, 0);
            this.spc_Search_Grid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.spc_Search_Grid.Name = "spc_Search_Grid";
            this.spc_Search_Grid.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // spc_Search_Grid.Panel1
            this.spc_Search_Grid.Panel1.Controls.Add(this.txt_Search);
            this.spc_Search_Grid.Panel1.Controls.Add(this.cb_ColumnNameSearch);
            // spc_Search_Grid.Panel2
            this.spc_Search_Grid.Panel2.Controls.Add(this.spc_Grid_BottomSpace);
            this.spc_Search_Grid.Size = new System.Drawing.Size(799, 386);
            this.spc_Search_Grid.SplitterDistance = 26;
            this.spc_Search_Grid.SplitterWidth = 1;
            this.spc_Search_Grid.TabIndex = 1;
            // txt_Search
            this.txt_Search.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_Search.Dock = System.Windows.Forms.DockStyle.Left;
            this.txt_Search.Location = new System.Drawing.Point(229, 0);
            this.txt_Search.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_Search.Multiline = true;
            this.txt_Search.Name = "txt_Search";
            this.txt_Search.Size = new System.Drawing.Size(442, 26);
            this.txt_Search.TabIndex = 0;
            this.txt_Search.TextChanged += new System.EventHandler(this.txt_Search_TextChanged);
            // cb_ColumnNameSearch
            this.cb_ColumnNameSearch.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cb_ColumnNameSearch.Dock = System.Windows.Forms.DockStyle.Left;
            this.cb_ColumnNameSearch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_ColumnNameSearch.FormattingEnabled = true;
            this.cb_ColumnNameSearch.Location = new System.Drawing.Point(0, 0);
            this.cb_ColumnNameSearch.Name = "cb_ColumnNameSearch";
            this.cb_ColumnNameSearch.Size = new System.Drawing.Size(229, 28);
            this.cb_ColumnNameSearch.TabIndex = 2;
            // spc_Grid_BottomSpace
            this.spc_Grid_BottomSpace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Grid_BottomSpace.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.spc_Grid_BottomSpace.Location = new System.Drawing.Point(0, 0);
            this.spc_Grid_BottomSpace.Name = "spc_Grid_BottomSpace";
            this.spc_Grid_BottomSpace.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // spc_Grid_BottomSpace.Panel1
            this.spc_Grid_BottomSpace.Panel1.Controls.Add(this.spc_dgv_DetailReport_Content);
            this.spc_Grid_BottomSpace.Size = new System.Drawing.Size(799, 359);
            this.spc_Grid_BottomSpace.SplitterDistance = 309;
            this.spc_Grid_BottomSpace.TabIndex = 2;
            // spc_dgv_DetailReport_Content
            this.spc_dgv_DetailReport_Content.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_dgv_DetailReport_Content.Location = new System.Drawing.Point(0, 0);
            this.spc_dgv_DetailReport_Content.Name = "spc_dgv_DetailReport_Content";
            // spc_dgv_DetailReport_Content.Panel1
            this.spc_dgv_DetailReport_Content.Panel1.Controls.Add(this.dgv_DetailReport);
            // spc_dgv_DetailReport_Content.Panel2
            this.spc_dgv_DetailReport_Content.Panel2.Controls.Add(this.rtb_DisplayContent);
            this.spc_dgv_DetailReport_Content.Size = new System.Drawing.Size(799, 309);
            this.spc_dgv_DetailReport_Content.SplitterDistance = 467;
            this.spc_dgv_DetailReport_Content.TabIndex = 1;
            // rtb_DisplayContent
            this.rtb_DisplayContent.BackColor = System.Drawing.Color.White;
            this.rtb_DisplayContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtb_DisplayContent.Location = new System.Drawing.Point(0, 0);
            this.rtb_DisplayContent.Name = "rtb_DisplayContent";
            this.rtb_DisplayContent.ReadOnly = true;
            this.rtb_DisplayContent.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
            this.rtb_DisplayContent.Size = new System.Drawing.Size(328, 309);
            this.rtb_DisplayContent.TabIndex = 1;
            this.rtb_DisplayContent.Text = "";
            // OnlineOrderDashboardDetailReport
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(799, 386);
            this.Controls.Add(this.spc_Search_Grid);
            this.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OnlineOrderDashboardDetailReport";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Online Order Dashboard Detail Report";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Resize += new System.EventHandler(this.OnlineOrderDashboardDetailReport_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_DetailReport)).EndInit();
            this.spc_Search_Grid.Panel1.ResumeLayout(false);
            this.spc_Search_Grid.Panel1.PerformLayout();
            this.spc_Search_Grid.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Search_Grid)).EndInit();
            this.spc_Search_Grid.ResumeLayout(false);
            this.spc_Grid_BottomSpace.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Grid_BottomSpace)).EndInit();
            this.spc_Grid_BottomSpace.ResumeLayout(false);
            this.spc_dgv_DetailReport_Content.Panel1.ResumeLayout(false);
            this.spc_dgv_DetailReport_Content.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_dgv_DetailReport_Content)).EndInit();
            this.spc_dgv_DetailReport_Content.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    } 
}
