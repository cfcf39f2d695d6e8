/*
 * Shows, read-only, the report layouts stored per company in SQL tables. The constructor fills the
 * company combo. The selected company then loads its report names, and the selected report loads
 * its section heads and each head's detail rows into a grouped ListView. The static cbLoading flag
 * makes both SelectedIndexChanged handlers return early while a combo's DataSource is being
 * rebound, so the cascade runs only through the explicit handler calls. Two resize handlers keep
 * the Close strip at a fixed height and split the top bar between the company and report
 * selectors.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Calleria.Tools.Common;

namespace Calleria.MRDT
{
    public class MRDReportSetting : Form
    {
        IContainer components;
        ComboBox cb_CompanyName;
        SplitContainer spc_Main;
        Label label1;
        SplitContainer spc_Company_Buttons;
        Button but_Close;
        ListView lv_ReportSetting;
        Label label2;
        ComboBox cb_ReportName;
        SplitContainer spc_Company_Label;
        /// <summary>
        /// Static, so it is shared by every open instance of this form. Assigning a DataSource
        /// raises SelectedIndexChanged, and this flag makes those events do nothing until binding
        /// is done.
        /// </summary>
        static bool cbLoading;
        SplitContainer spc_ReportList_Label;

        public MRDReportSetting(int MRC_ID)
        {
            InitializeComponent();

            try
            {
                cbLoading = true;
                // A positive MRC_ID limits the list to one company, e.g. 7 gives "where mcm_id=7".
                // Zero or a negative value gives "where mcm_id>0", which lists every company.
                DataTable dtCompany = SQLDT.dataTable("select mcm_id, mcm_name, mcm_short_name, mcm_dorrezo_skew, mcm_delimiter, mcm_folder_name, mcm_with_zip, mcm_ts_date from mrdt_company_master where mcm_id" + (MRC_ID > 0 ? "=" + MRC_ID.ToString() : ">0"), SQLConnection.getServerConnection(500, ""), 500);
                cb_CompanyName.DataSource = dtCompany;
                cb_CompanyName.DisplayMember = "mcm_name";
                cb_CompanyName.ValueMember = "mcm_id";
                cbLoading = false;

                // With no company rows this throws, and the catch below shows the message. The
                // explicit handler call makes the report list load even if setting the same index
                // raises no event.
                cb_CompanyName.SelectedIndex = 0;
                cb_CompanyName_SelectedIndexChanged(cb_CompanyName, new EventArgs());

                // The order of these columns must match the string array built in
                // loadReportDetails, because sub-items are placed by position.
                lv_ReportSetting.Columns.Add("Name", 250, HorizontalAlignment.Left);
                lv_ReportSetting.Columns.Add("Field Type", 150, HorizontalAlignment.Left);
                lv_ReportSetting.Columns.Add("Field Name", 250, HorizontalAlignment.Left);
                lv_ReportSetting.Columns.Add("Charecter Length", 135, HorizontalAlignment.Left);
                lv_ReportSetting.Columns.Add("Data Type", 100, HorizontalAlignment.Left);
                lv_ReportSetting.Columns.Add("Format", 100, HorizontalAlignment.Left);
                lv_ReportSetting.Columns.Add("XML/JSON Key", 175, HorizontalAlignment.Left);
                lv_ReportSetting.Columns.Add("Order", 80, HorizontalAlignment.Left);
                lv_ReportSetting.Columns.Add("Is Visible", 80, HorizontalAlignment.Left);

                // Called once by hand so the two top-bar halves are sized before the first Resize
                // event.
                spc_Main_Resize(spc_Main, new EventArgs());
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Rebinds the report combo to the selected company's reports under cbLoading, then selects
        /// the first report and loads its details.
        /// </summary>
        private void cb_CompanyName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbLoading)
                return;
            var drv = (DataRowView)cb_CompanyName.SelectedItem;
            int Company_Id = Convert.ToInt32(drv["mcm_id"].ToString());

            cbLoading = true;
            DataTable dtReport = SQLDT.dataTable("select mrn_id, mrn_mcm_id, mrn_name from mrdt_report_name where mrn_mcm_id=" + Company_Id, SQLConnection.getServerConnection(500, ""), 500);
            cb_ReportName.DataSource = dtReport;
            cb_ReportName.DisplayMember = "mrn_name";
            cb_ReportName.ValueMember = "mrn_id";
            cbLoading = false;

            // When a company has no reports, the list is emptied so rows from the previous company
            // do not stay on screen.
            if (cb_ReportName.Items.Count == 0)
            {
                lv_ReportSetting.Items.Clear();
                return;
            }
            cb_ReportName.SelectedIndex = 0;
            cb_ReportName_SelectedIndexChanged(cb_ReportName, new EventArgs());
        }

        /// <summary>
        /// Runs one query for the section heads, ordered by mrsh_row_order, then one detail query
        /// per head, ordered by mrsd_col_order. Each head becomes a ListViewGroup captioned with
        /// its section, so rows appear grouped in head order. Any error is shown in a message box
        /// instead of being thrown.
        /// </summary>
        private void loadReportDetails()
        {
            try
            {
                var drvCompany = (DataRowView)cb_CompanyName.SelectedItem;
                var drvReport = (DataRowView)cb_ReportName.SelectedItem;

                int Company_Id = Convert.ToInt32(drvCompany["mcm_id"].ToString());
                int Report_Id = Convert.ToInt32(drvReport["mrn_id"].ToString());

                DataTable dtReportSectionHead = SQLDT.dataTable("select mrsh_id, mrsh_mcm_id, mrsh_section, mrsh_row_order, mrsh_execute_type, mrsh_execute_name, mrsh_arg_name_for_code_variable from mrdt_report_section_head where mrsh_mcm_id=" + Company_Id + " and mrsh_mrn_id=" + Report_Id + " order by mrsh_row_order", SQLConnection.getServerConnection(500, ""), 500);
                lv_ReportSetting.Items.Clear();
                foreach (DataRow drHead in dtReportSectionHead.Rows)
                {
                    ListViewGroup lvgrpHead = new ListViewGroup(drHead["mrsh_section"].ToString());
                    lv_ReportSetting.Groups.Add(lvgrpHead);

                    // The SQL CASE turns the type code into a label: Q is Query, C is Caption, F
                    // is Field, and anything else is None.
                    DataTable dtReportSectionDetail = SQLDT.dataTable("select mrsd_id, mrsd_mcm_id, mrsd_mrsh_id, mrsd_caption, mrsd_fieldname, case when mrsd_fieldname_type='Q' then 'Query' else case when mrsd_fieldname_type='C' then 'Caption' else case when mrsd_fieldname_type='F' then 'Field' else 'None' end end end as mrsd_fieldname_type, mrsd_length, mrsd_datatype, mrsd_format, mrsd_col_order, mrsd_visible, mrsd_one_time_excute_value, mrsd_xml_json_key_name from mrdt_report_section_detail where mrsd_mcm_id=" + Company_Id + " and mrsd_mrsh_id=" + drHead["mrsh_id"].ToString() + " order by mrsd_col_order", SQLConnection.getServerConnection(500, ""), 500);
                    foreach (DataRow drDetail in dtReportSectionDetail.Rows)
                    {
                        // The stored code is upper-cased first, so "d" and "D" both become Date
                        // and N becomes Numeric. Any other value, including an empty one, shows as
                        // Text.
                        string DataType = drDetail["mrsd_datatype"].ToString().ToUpper();
                        if (DataType.Equals("D"))
                            DataType = "Date";
                        else if (DataType.Equals("N"))
                            DataType = "Numeric";
                        else
                            DataType = "Text";

                        var lvi = new ListViewItem(new string[] {drDetail["mrsd_caption"].ToString(),
                                                                 drDetail["mrsd_fieldname_type"].ToString(),
                                                                 drDetail["mrsd_fieldname"].ToString(),
                                                                 drDetail["mrsd_length"].ToString(),
                                                                 DataType, 
                                                                 drDetail["mrsd_format"].ToString(),
                                                                 drDetail["mrsd_xml_json_key_name"].ToString(),
                                                                 drDetail["mrsd_col_order"].ToString(),
                                                                 drDetail["mrsd_visible"].ToString()});
                        lvi.Group = lvgrpHead;
                        lv_ReportSetting.Items.Add(lvi);
                    }
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Closing the form ends the window; nothing here saves changes.
        /// </summary>
        private void but_Close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Keeps the Close-button panel 35 pixels tall: a height of 401 gives a splitter distance
        /// of 366, and the list view takes the rest.
        /// </summary>
        private void spc_Company_Buttons_SizeChanged(object sender, EventArgs e)
        {
            SplitContainer spl = (SplitContainer)sender;
            spl.SplitterDistance = spl.Height - 35;
        }

        private void cb_ReportName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbLoading)
                return;
            loadReportDetails();
        }

        /// <summary>
        /// Gives each selector pair half of the bar using integer division, e.g. a width of 1119
        /// gives 559 to each.
        /// </summary>
        private void spc_Main_Resize(object sender, EventArgs e)
        {
            SplitContainer spl = (SplitContainer)sender;
            spc_Company_Label.Width = spl.Width / 2;
            spc_ReportList_Label.Width = spl.Width / 2;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The top panel of spc_Main is a fixed 26-pixel bar holding the two
        /// label/combo pairs docked left. The bottom panel holds the list view above the Close
        /// button. The handlers used above are wired to their events here.
        /// </summary>
        private void InitializeComponent()
        {
            this.cb_CompanyName = new System.Windows.Forms.ComboBox();
            this.spc_Main = new System.Windows.Forms.SplitContainer();
            this.spc_ReportList_Label = new System.Windows.Forms.SplitContainer();
            this.label2 = new System.Windows.Forms.Label();
            this.cb_ReportName = new System.Windows.Forms.ComboBox();
            this.spc_Company_Label = new System.Windows.Forms.SplitContainer();
            this.label1 = new System.Windows.Forms.Label();
            this.spc_Company_Buttons = new System.Windows.Forms.SplitContainer();
            this.lv_ReportSetting = new System.Windows.Forms.ListView();
            this.but_Close = new System.Windows.Forms.Button();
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
            ((System.ComponentModel.ISupportInitialize)(this.spc_Company_Buttons)).BeginInit();
            this.spc_Company_Buttons.Panel1.SuspendLayout();
            this.spc_Company_Buttons.Panel2.SuspendLayout();
            this.spc_Company_Buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // cb_CompanyName
            // 
            this.cb_CompanyName.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cb_CompanyName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cb_CompanyName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_CompanyName.FormattingEnabled = true;
            this.cb_CompanyName.Location = new System.Drawing.Point(0, 0);
            this.cb_CompanyName.Margin = new System.Windows.Forms.Padding(4);
            this.cb_CompanyName.Name = "cb_CompanyName";
            this.cb_CompanyName.Size = new System.Drawing.Size(287, 24);
            this.cb_CompanyName.TabIndex = 0;
            this.cb_CompanyName.SelectedIndexChanged += new System.EventHandler(this.cb_CompanyName_SelectedIndexChanged);
            // 
            // spc_Main
            // 
            this.spc_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Main.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_Main.IsSplitterFixed = true;
            this.spc_Main.Location = new System.Drawing.Point(0, 0);
            this.spc_Main.Margin = new System.Windows.Forms.Padding(4);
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
            this.spc_Main.Size = new System.Drawing.Size(1119, 428);
            this.spc_Main.SplitterDistance = 26;
            this.spc_Main.SplitterWidth = 1;
            this.spc_Main.TabIndex = 1;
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
            this.spc_ReportList_Label.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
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
            this.cb_ReportName.Margin = new System.Windows.Forms.Padding(4);
            this.cb_ReportName.Name = "cb_ReportName";
            this.cb_ReportName.Size = new System.Drawing.Size(287, 24);
            this.cb_ReportName.TabIndex = 3;
            this.cb_ReportName.SelectedIndexChanged += new System.EventHandler(this.cb_ReportName_SelectedIndexChanged);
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
            this.spc_Company_Label.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 26);
            this.label1.TabIndex = 1;
            this.label1.Text = "M.R Name";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // spc_Company_Buttons
            // 
            this.spc_Company_Buttons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Company_Buttons.Location = new System.Drawing.Point(0, 0);
            this.spc_Company_Buttons.Margin = new System.Windows.Forms.Padding(4);
            this.spc_Company_Buttons.Name = "spc_Company_Buttons";
            this.spc_Company_Buttons.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_Company_Buttons.Panel1
            // 
            this.spc_Company_Buttons.Panel1.Controls.Add(this.lv_ReportSetting);
            // 
            // spc_Company_Buttons.Panel2
            // 
            this.spc_Company_Buttons.Panel2.Controls.Add(this.but_Close);
            this.spc_Company_Buttons.Size = new System.Drawing.Size(1119, 401);
            this.spc_Company_Buttons.SplitterDistance = 364;
            this.spc_Company_Buttons.SplitterWidth = 1;
            this.spc_Company_Buttons.TabIndex = 1;
            this.spc_Company_Buttons.SizeChanged += new System.EventHandler(this.spc_Company_Buttons_SizeChanged);
            // 
            // lv_ReportSetting
            // 
            this.lv_ReportSetting.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lv_ReportSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lv_ReportSetting.Location = new System.Drawing.Point(0, 0);
            this.lv_ReportSetting.Margin = new System.Windows.Forms.Padding(4);
            this.lv_ReportSetting.Name = "lv_ReportSetting";
            this.lv_ReportSetting.ShowItemToolTips = true;
            this.lv_ReportSetting.Size = new System.Drawing.Size(1119, 364);
            this.lv_ReportSetting.TabIndex = 0;
            this.lv_ReportSetting.UseCompatibleStateImageBehavior = false;
            this.lv_ReportSetting.View = System.Windows.Forms.View.Details;
            // 
            // but_Close
            // 
            this.but_Close.BackColor = System.Drawing.Color.SkyBlue;
            this.but_Close.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Close.Dock = System.Windows.Forms.DockStyle.Right;
            this.but_Close.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_Close.Location = new System.Drawing.Point(1011, 0);
            this.but_Close.Margin = new System.Windows.Forms.Padding(4);
            this.but_Close.Name = "but_Close";
            this.but_Close.Size = new System.Drawing.Size(108, 36);
            this.but_Close.TabIndex = 1;
            this.but_Close.Text = "Close";
            this.but_Close.UseVisualStyleBackColor = false;
            this.but_Close.Click += new System.EventHandler(this.but_Close_Click);
            // 
            // MRDReportSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.SlateGray;
            this.ClientSize = new System.Drawing.Size(1119, 428);
            this.Controls.Add(this.spc_Main);
            this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "MRDReportSetting";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Data Report Setting";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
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
            this.spc_Company_Buttons.Panel1.ResumeLayout(false);
            this.spc_Company_Buttons.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Company_Buttons)).EndInit();
            this.spc_Company_Buttons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
