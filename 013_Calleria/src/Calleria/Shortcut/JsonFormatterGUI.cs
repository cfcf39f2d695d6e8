/*
 * A Windows Forms window that re-indents JSON typed into the left box and shows its data as grids.
 * Clicking View formats the input with Newtonsoft.Json into the read-only right box. It then
 * passes that formatted text to DynamicJsonArray.ToDatatable. The first table fills a "Parent"
 * tab, and matching rows of the second table fill "Child" tabs. Any exception replaces the
 * formatted text with a trace.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using Calleria.Tools.Common;

using Newtonsoft.Json;


namespace Calleria.Shortcut
{
    public class JsonFormatterGUI : Form
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public JsonFormatterGUI()
        {
            InitializeComponent();
        }

        private void spc_Main_Resize(object sender, EventArgs e)
        {
            try {
                // Integer math keeps the top area at three quarters of the height, e.g. 445 * 75 /
                // 100 = 333; the empty catch ignores any distance the container rejects.
                spc_Main.SplitterDistance = (spc_Main.Height * 75) / 100;
            } catch {
            }
        }

        private void but_View_Click(object sender, EventArgs e)
        {
            try {
                using (StringReader sr = new StringReader(rtb_JsonData.Text)) {
                    using (StringWriter sw = new StringWriter()) {
                        var reader = new JsonTextReader(sr);
                        var writer = new JsonTextWriter(sw) { Formatting = Formatting.Indented };
                        // Copies the whole token stream from reader to writer, so the output is
                        // the same JSON re-indented; malformed input throws here and lands in the
                        // catch.
                        writer.WriteToken(reader);
                        rtb_JsonFormatter.Text = sw.ToString();

                        // Uses the formatted text rather than the raw input, so it only runs after
                        // formatting succeeded.
                        List<DataTable> dtList = new Calleria.Tools.Common.DynamicJsonArray().ToDatatable(rtb_JsonFormatter.Text);
                        tabctl_dgv.TabPages.Clear();
                        foreach (DataTable dt in dtList) {
                            // Tabs were just cleared, so the first table in the list becomes the
                            // Parent tab; only the first and second tables are ever shown.
                            if (tabctl_dgv.TabPages.Count.Equals(0)) {
                                DataGridView dgv = new DataGridView();
                                dgv.AllowUserToAddRows = false;
                                dgv.AllowUserToDeleteRows = false;
                                dgv.ReadOnly = true;
                                TabPage tb = new TabPage("Parent");
                                dgv.Name = tb.Name;
                                dgv.DataSource = dt;
                                dgv.Dock = DockStyle.Fill;
                                tb.Controls.Add(dgv);
                                tabctl_dgv.TabPages.Add(tb);

                            } else if (dt == dtList[1]) {
                                // Each parent row's LinkId filters the second table, e.g. LinkId 3
                                // gives "LinkId=3"; every parent with at least one match gets its
                                // own Child tab.
                                foreach (DataRow dr in dtList[0].Rows) {
                                    int linkID = Convert.ToInt32(dr["LinkId"].ToString());
                                    DataRow[] drs = dtList[1].Select("LinkId=" + linkID);
                                    if (drs.Length > 0) {
                                        DataGridView dgv = new DataGridView();
                                        TabPage tb = new TabPage("Child");
                                        dgv.AllowUserToAddRows = false;
                                        dgv.AllowUserToDeleteRows = false;
                                        dgv.ReadOnly = true;
                                        dgv.Name = tb.Name;
                                        // Select returns a row array, so the matches are copied
                                        // into a new table the grid can bind to.
                                        dgv.DataSource = drs.CopyToDataTable();
                                        dgv.Dock = DockStyle.Fill;
                                        tb.Controls.Add(dgv);
                                        tabctl_dgv.TabPages.Add(tb);
                                    }
                                }
                            }
                        }
                    }
                }
            } catch (Exception exp) {
                // Tabs already added before the failure stay in place.
                rtb_JsonFormatter.Text = ExceptionTrace.Trace(exp);
            }
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.SplitContainer spc_Main;
        private System.Windows.Forms.SplitContainer spc_JsonText_Button;
        private System.Windows.Forms.RichTextBox rtb_JsonData;
        private System.Windows.Forms.SplitContainer spc_Json_Formatter;
        private System.Windows.Forms.RichTextBox rtb_JsonFormatter;
        private System.Windows.Forms.Button but_View;
        private System.Windows.Forms.TabControl tabctl_dgv;


        /// <summary>
        /// Nests split containers: input and output side by side above a fixed-height button, with
        /// the tab control below.
        /// </summary>
        private void InitializeComponent()
        {
            this.spc_Main = new System.Windows.Forms.SplitContainer();
            this.spc_JsonText_Button = new System.Windows.Forms.SplitContainer();
            this.spc_Json_Formatter = new System.Windows.Forms.SplitContainer();
            this.rtb_JsonData = new System.Windows.Forms.RichTextBox();
            this.rtb_JsonFormatter = new System.Windows.Forms.RichTextBox();
            this.but_View = new System.Windows.Forms.Button();
            this.tabctl_dgv = new System.Windows.Forms.TabControl();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).BeginInit();
            this.spc_Main.Panel1.SuspendLayout();
            this.spc_Main.Panel2.SuspendLayout();
            this.spc_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_JsonText_Button)).BeginInit();
            this.spc_JsonText_Button.Panel1.SuspendLayout();
            this.spc_JsonText_Button.Panel2.SuspendLayout();
            this.spc_JsonText_Button.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Json_Formatter)).BeginInit();
            this.spc_Json_Formatter.Panel1.SuspendLayout();
            this.spc_Json_Formatter.Panel2.SuspendLayout();
            this.spc_Json_Formatter.SuspendLayout();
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
            this.spc_Main.Panel1.Controls.Add(this.spc_JsonText_Button);
            // 
            // spc_Main.Panel2
            // 
            this.spc_Main.Panel2.Controls.Add(this.tabctl_dgv);
            this.spc_Main.Size = new System.Drawing.Size(1222, 445);
            this.spc_Main.SplitterDistance = 240;
            this.spc_Main.TabIndex = 0;
            this.spc_Main.Resize += new System.EventHandler(this.spc_Main_Resize);
            // 
            // spc_JsonText_Button
            // 
            this.spc_JsonText_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_JsonText_Button.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.spc_JsonText_Button.IsSplitterFixed = true;
            this.spc_JsonText_Button.Location = new System.Drawing.Point(0, 0);
            this.spc_JsonText_Button.Name = "spc_JsonText_Button";
            this.spc_JsonText_Button.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_JsonText_Button.Panel1
            // 
            this.spc_JsonText_Button.Panel1.Controls.Add(this.spc_Json_Formatter);
            // 
            // spc_JsonText_Button.Panel2
            // 
            this.spc_JsonText_Button.Panel2.Controls.Add(this.but_View);
            this.spc_JsonText_Button.Size = new System.Drawing.Size(1222, 240);
            this.spc_JsonText_Button.SplitterDistance = 213;
            this.spc_JsonText_Button.SplitterWidth = 1;
            this.spc_JsonText_Button.TabIndex = 1;
            // 
            // spc_Json_Formatter
            // 
            this.spc_Json_Formatter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Json_Formatter.Location = new System.Drawing.Point(0, 0);
            this.spc_Json_Formatter.Name = "spc_Json_Formatter";
            // 
            // spc_Json_Formatter.Panel1
            // 
            this.spc_Json_Formatter.Panel1.Controls.Add(this.rtb_JsonData);
            // 
            // spc_Json_Formatter.Panel2
            // 
            this.spc_Json_Formatter.Panel2.Controls.Add(this.rtb_JsonFormatter);
            this.spc_Json_Formatter.Size = new System.Drawing.Size(1222, 213);
            this.spc_Json_Formatter.SplitterDistance = 593;
            this.spc_Json_Formatter.TabIndex = 1;
            // 
            // rtb_JsonData
            // 
            this.rtb_JsonData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtb_JsonData.Location = new System.Drawing.Point(0, 0);
            this.rtb_JsonData.Name = "rtb_JsonData";
            this.rtb_JsonData.Size = new System.Drawing.Size(593, 213);
            this.rtb_JsonData.TabIndex = 0;
            this.rtb_JsonData.Text = "";
            // 
            // rtb_JsonFormatter
            // 
            this.rtb_JsonFormatter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtb_JsonFormatter.Location = new System.Drawing.Point(0, 0);
            this.rtb_JsonFormatter.Name = "rtb_JsonFormatter";
            this.rtb_JsonFormatter.ReadOnly = true;
            this.rtb_JsonFormatter.Size = new System.Drawing.Size(625, 213);
            this.rtb_JsonFormatter.TabIndex = 1;
            this.rtb_JsonFormatter.Text = "";
            // 
            // but_View
            // 
            this.but_View.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_View.Dock = System.Windows.Forms.DockStyle.Fill;
            this.but_View.Location = new System.Drawing.Point(0, 0);
            this.but_View.Name = "but_View";
            this.but_View.Size = new System.Drawing.Size(1222, 26);
            this.but_View.TabIndex = 0;
            this.but_View.Text = "&View";
            this.but_View.UseVisualStyleBackColor = true;
            this.but_View.Click += new System.EventHandler(this.but_View_Click);
            // 
            // tabctl_dgv
            // 
            this.tabctl_dgv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabctl_dgv.Location = new System.Drawing.Point(0, 0);
            this.tabctl_dgv.Name = "tabctl_dgv";
            this.tabctl_dgv.SelectedIndex = 0;
            this.tabctl_dgv.Size = new System.Drawing.Size(1222, 201);
            this.tabctl_dgv.TabIndex = 1;
            // 
            // JsonFormatterGUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1222, 445);
            this.Controls.Add(this.spc_Main);
            this.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "JsonFormatterGUI";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Json Formatter";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.spc_Main.Panel1.ResumeLayout(false);
            this.spc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).EndInit();
            this.spc_Main.ResumeLayout(false);
            this.spc_JsonText_Button.Panel1.ResumeLayout(false);
            this.spc_JsonText_Button.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_JsonText_Button)).EndInit();
            this.spc_JsonText_Button.ResumeLayout(false);
            this.spc_Json_Formatter.Panel1.ResumeLayout(false);
            this.spc_Json_Formatter.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Json_Formatter)).EndInit();
            this.spc_Json_Formatter.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
