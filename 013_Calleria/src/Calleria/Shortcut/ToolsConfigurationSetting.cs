/*
 * Shows install settings from a setup INI file in an editable grid and writes edited values back.
 * The constructor builds one row per key, with hidden columns that carry the key, section, type,
 * bounds and a login flag. It adds rows for server or non-server installs depending on
 * InstallType, then fills every row from the INI and keeps the loaded text. Save walks the same
 * rows, checks the editable ones and writes them. Rows flagged crmlogin are written only when
 * changed, after a CRM admin login that, once it succeeds, is not asked for again on this form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Calleria.Shortcut
{
    public class ToolsConfigurationSetting : Form
    {
        /// <summary>
        /// Set when the CRM login succeeds and never reset, so later guarded rows, and a retried
        /// Save after an error, skip the prompt.
        /// </summary>
        bool crmlogged;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer spc_Main;
        private System.Windows.Forms.Button but_Save;
        private System.Windows.Forms.Button but_Close;
        /// <summary>
        /// Only the "value" column is visible. The hidden columns hold per-row metadata that both
        /// the constructor and Save read by column name, so a column rename must be made in both.
        /// </summary>
        private System.Windows.Forms.DataGridView dgv_Setting;

        /// <summary>
        /// Builds the rows and loads their values. Any exception stops the remaining steps and
        /// shows its message, leaving whatever rows were already built.
        /// </summary>
        public ToolsConfigurationSetting()
        {
            InitializeComponent();
            try
            {
                string readini;

                // The positional Rows.Add calls below rely on this order: value, oldvalue,
                // keyname, sectionname, isreadonly, datatype, defaultvalue, maximumvalue,
                // crmlogin.
                dgv_Setting.Columns.Add(new DataGridViewTextBoxColumn() { Name = "value" });
                dgv_Setting.Columns.Add(new DataGridViewTextBoxColumn() { Name = "oldvalue", Visible = false });
                dgv_Setting.Columns.Add(new DataGridViewTextBoxColumn() { Name = "keyname", Visible = false });
                dgv_Setting.Columns.Add(new DataGridViewTextBoxColumn() { Name = "sectionname", Visible = false });
                dgv_Setting.Columns.Add(new DataGridViewCheckBoxColumn() { Name = "isreadonly", Visible = false });
                dgv_Setting.Columns.Add(new DataGridViewTextBoxColumn() { Name = "datatype", Visible = false });
                dgv_Setting.Columns.Add(new DataGridViewTextBoxColumn() { Name = "defaultvalue", Visible = false });
                dgv_Setting.Columns.Add(new DataGridViewTextBoxColumn() { Name = "maximumvalue", Visible = false });
                dgv_Setting.Columns.Add(new DataGridViewCheckBoxColumn() { Name = "crmlogin", Visible = false });

                // The two leading values are overwritten by the load loop, so only the metadata
                // matters. Of these text rows only CrmUrl is editable, and it is the one that
                // needs CRM login.
                dgv_Setting.Rows.Add("", "", "InstallType", "InstallSettings", true, "text","","",false);
                dgv_Setting.Rows[dgv_Setting.Rows.Count - 1].HeaderCell.Value = "Install Type";

                dgv_Setting.Rows.Add("", "", "CrmUrl", "InstallSettings", false, "text","","",true);
                dgv_Setting.Rows[dgv_Setting.Rows.Count - 1].HeaderCell.Value = "CRM Url";

                dgv_Setting.Rows.Add("", "", "WebHostServer", "InstallSettings", true, "text","","",false);
                dgv_Setting.Rows[dgv_Setting.Rows.Count - 1].HeaderCell.Value = "Database found in Web Host Server";

                dgv_Setting.Rows.Add("", "", "WebAppPort", "InstallSettings", true, "text","","",false);
                dgv_Setting.Rows[dgv_Setting.Rows.Count - 1].HeaderCell.Value = "Web Order Port";

                dgv_Setting.Rows.Add("", "", "ServerIISPort", "InstallSettings", true, "text","","",false);
                dgv_Setting.Rows[dgv_Setting.Rows.Count - 1].HeaderCell.Value = "Server IIS Port";

                dgv_Setting.Rows.Add("", "", "ServerWebReport", "InstallSettings", true, "text","","",false);
                dgv_Setting.Rows[dgv_Setting.Rows.Count - 1].HeaderCell.Value = "Web Report Port";

                dgv_Setting.Rows.Add("", "", "BiznsNowPort", "InstallSettings", true, "text","","",false);
                dgv_Setting.Rows[dgv_Setting.Rows.Count - 1].HeaderCell.Value = "Bizns Now Port";

                dgv_Setting.Rows.Add("", "", "BiznsNowURL", "InstallSettings", true, "text","","",false);
                dgv_Setting.Rows[dgv_Setting.Rows.Count - 1].HeaderCell.Value = "Bizns Now Url";

                dgv_Setting.Rows.Add("", "", "Version", "InstallSettings", true, "text","","",false);
                dgv_Setting.Rows[dgv_Setting.Rows.Count - 1].HeaderCell.Value = "Database Version";

                dgv_Setting.Rows.Add("", "", "AppVersion", "InstallSettings", true, "text","","",false);
                dgv_Setting.Rows[dgv_Setting.Rows.Count - 1].HeaderCell.Value = "Application Version";

                // InstallType decides which extra rows exist. The test is case-insensitive, so
                // "Server" also matches.
                readini = Tools.Common.SetupConfigIni.read("InstallType", "InstallSettings");
                if (readini.ToLower().Equals("server"))
                {
                    // A blank row is added and its value cell is replaced by a checkbox whose
                    // TrueValue and FalseValue are "1" and "0", the same text the load and Save
                    // use for flags.
                    int RowsRef = dgv_Setting.Rows.Add();
                    DataGridViewCheckBoxCell CheckCell_ref;
                    CheckCell_ref = new DataGridViewCheckBoxCell();
                    CheckCell_ref.Value = false;
                    CheckCell_ref.FalseValue = "0";
                    CheckCell_ref.TrueValue = "1";
                    dgv_Setting.Rows[RowsRef].Cells["value"] = CheckCell_ref;
                    dgv_Setting.Rows[RowsRef].Cells["value"].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    dgv_Setting.Rows[RowsRef].Cells["oldvalue"].Value = "";
                    dgv_Setting.Rows[RowsRef].Cells["keyname"].Value = "ServerIISBGStopped";
                    dgv_Setting.Rows[RowsRef].Cells["sectionname"].Value = "InstallSettings";
                    // This is stored as the string "false", while positional rows store a bool.
                    // Both pass through ToString and Convert.ToBoolean when read, so either form
                    // works.
                    dgv_Setting.Rows[RowsRef].Cells["isreadonly"].Value = "false";
                    dgv_Setting.Rows[RowsRef].Cells["datatype"].Value = "bool";
                    dgv_Setting.Rows[RowsRef].Cells["defaultvalue"].Value = "0";
                    dgv_Setting.Rows[RowsRef].Cells["maximumvalue"].Value = "0";
                    dgv_Setting.Rows[RowsRef].Cells["crmlogin"].Value = true;                  
                    dgv_Setting.Rows[RowsRef].HeaderCell.Value = "Server IIS Background Process Is Stopped";

                    // For int rows defaultvalue also acts as the minimum. A blank INI value loads
                    // as 10000, and Save accepts 10000 to 90000.
                    dgv_Setting.Rows.Add("", "", "ServerIISBGinterval", "InstallSettings", false, "int", "10000", "90000",true);
                    dgv_Setting.Rows[dgv_Setting.Rows.Count - 1].HeaderCell.Value = "Server IIS Background Interval Time";
                }

                // Same test as above. A server install gets the all-client flag plus its GB
                // threshold, and any other install gets only the local flag.
                if (readini.ToLower().Equals("server"))
                {
                    int RowsRef = dgv_Setting.Rows.Add();
                    DataGridViewCheckBoxCell CheckCell_ref;
                    CheckCell_ref = new DataGridViewCheckBoxCell();
                    CheckCell_ref.Value = false;
                    CheckCell_ref.FalseValue = "0";
                    CheckCell_ref.TrueValue = "1";
                    dgv_Setting.Rows[RowsRef].Cells["value"] = CheckCell_ref;
                    dgv_Setting.Rows[RowsRef].Cells["value"].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    dgv_Setting.Rows[RowsRef].Cells["oldvalue"].Value = "";
                    dgv_Setting.Rows[RowsRef].Cells["keyname"].Value = "DiskFreeSpacePopupStoppedForAllClient";
                    dgv_Setting.Rows[RowsRef].Cells["sectionname"].Value = "InstallSettings";
                    dgv_Setting.Rows[RowsRef].Cells["isreadonly"].Value = "false";
                    dgv_Setting.Rows[RowsRef].Cells["datatype"].Value = "bool";
                    dgv_Setting.Rows[RowsRef].Cells["defaultvalue"].Value = "0";
                    dgv_Setting.Rows[RowsRef].Cells["maximumvalue"].Value = "0";
                    dgv_Setting.Rows[RowsRef].Cells["crmlogin"].Value = true;
                    dgv_Setting.Rows[RowsRef].HeaderCell.Value = "Disk Free Space Popup Stopped For All Client";

                    // Example: entering 30 makes Save fail with "Minimum value 50 to 200
                    // allowed.", and a blank INI value loads as 50.
                    dgv_Setting.Rows.Add("", "", "MinimumDiskFreeSpace", "InstallSettings", false, "int", "50", "200", true);
                    dgv_Setting.Rows[dgv_Setting.Rows.Count - 1].HeaderCell.Value = "Mandatory For Minimum Disk Free Space in GB";
                }
                else
                {
                    int RowsRef = dgv_Setting.Rows.Add();
                    DataGridViewCheckBoxCell CheckCell_ref;
                    CheckCell_ref = new DataGridViewCheckBoxCell();
                    CheckCell_ref.Value = false;
                    CheckCell_ref.FalseValue = "0";
                    CheckCell_ref.TrueValue = "1";
                    dgv_Setting.Rows[RowsRef].Cells["value"] = CheckCell_ref;
                    dgv_Setting.Rows[RowsRef].Cells["value"].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    dgv_Setting.Rows[RowsRef].Cells["oldvalue"].Value = "";
                    dgv_Setting.Rows[RowsRef].Cells["keyname"].Value = "DiskFreeSpacePopupStopped";
                    dgv_Setting.Rows[RowsRef].Cells["sectionname"].Value = "InstallSettings";
                    dgv_Setting.Rows[RowsRef].Cells["isreadonly"].Value = "false";
                    dgv_Setting.Rows[RowsRef].Cells["datatype"].Value = "bool";
                    dgv_Setting.Rows[RowsRef].Cells["defaultvalue"].Value = "0";
                    dgv_Setting.Rows[RowsRef].Cells["maximumvalue"].Value = "0";
                    // Not flagged for CRM login, so this flag can be saved without signing in.
                    dgv_Setting.Rows[RowsRef].Cells["crmlogin"].Value = false;
                    dgv_Setting.Rows[RowsRef].HeaderCell.Value = "Disk Free Space Popup Stopped";
                }

                string readkey, readsection, valuedatatype, valuedefault;
                bool valueisreadonly;

                // Every row, including the conditional ones, is looked up in the INI by its key
                // and section.
                foreach (DataGridViewRow c1 in dgv_Setting.Rows)
                {
                    readkey = c1.Cells["keyname"].Value.ToString();
                    readsection = c1.Cells["sectionname"].Value.ToString();
                    valueisreadonly = Convert.ToBoolean(c1.Cells["isreadonly"].Value.ToString());
                    valuedatatype = c1.Cells["datatype"].Value.ToString();
                    valuedefault = c1.Cells["defaultvalue"].Value.ToString();
                    string valuemaximum = c1.Cells["maximumvalue"].Value.ToString();

                    readini = Tools.Common.SetupConfigIni.read(readkey ,readsection);
                    // Read-only rows take the default control colour so they look disabled, and
                    // editable rows are white.
                    c1.Cells["value"].ReadOnly = valueisreadonly;
                    c1.Cells["value"].Style.BackColor = valueisreadonly ? Control.DefaultBackColor : Color.White;

                    // The raw INI text becomes the baseline that Save compares against to decide
                    // whether a guarded value changed.
                    c1.Cells["oldvalue"].Value = readini.ToString();
                    if (valuedatatype.Equals("bool"))
                    {
                        // Only exactly "1" ticks the box. "0", blank or any other text leaves it
                        // unticked.
                        c1.Cells["value"].Value = (readini.Equals("1") ? true : false);
                    }
                    else if (valuedatatype.Equals("int"))
                    {
                        // A blank or whitespace int shows defaultvalue. Any other text is shown as
                        // it is, even if it is not numeric.
                        c1.Cells["value"].Value = (readini.Trim().Length.Equals(0) ? valuedefault : readini);
                    }
                    else
                    {
                        c1.Cells["value"].Value = readini;
                    }
                }
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Both buttons use this handler and are told apart by comparing the sender reference.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            try
            {
                Button b1 = (Button)sender;
                if (b1 == but_Close)
                {
                    this.Close();
                }
                else if (b1 == but_Save)
                {
                    string readkey, readsection, valuedatatype, valuedefault, valuevalue;
                    bool valueisreadonly;
                    string valuemaximum;
                    bool valuecrmlogin;
                    string valueoldvalue = "";

                    // Rows are written one at a time. If a later row throws, earlier rows are
                    // already saved and the form stays open.
                    foreach (DataGridViewRow c1 in dgv_Setting.Rows)
                    {
                        readkey = c1.Cells["keyname"].Value.ToString();
                        readsection = c1.Cells["sectionname"].Value.ToString();
                        valueisreadonly = Convert.ToBoolean(c1.Cells["isreadonly"].Value.ToString());
                        valuedatatype = c1.Cells["datatype"].Value.ToString();
                        // A cell with no value becomes "", which the empty check below rejects for
                        // text and int rows.
                        valuevalue = (c1.Cells["value"].Value == null) ? "" : c1.Cells["value"].Value.ToString();
                        valuedefault = c1.Cells["defaultvalue"].Value.ToString();
                        valuemaximum = c1.Cells["maximumvalue"].Value.ToString();
                        valuecrmlogin = Convert.ToBoolean(c1.Cells["crmlogin"].Value.ToString());
                        valueoldvalue = c1.Cells["oldvalue"].Value.ToString();
                        if (valuedatatype.Equals("bool"))
                        {
                            // Saved and compared as the load reads them: "1" ticked, "0" not. The cell holds
                            // the bool it was loaded with, or its TrueValue/FalseValue once ticked ("True" under Mono).
                            valuevalue = (valuevalue.Equals("1") || valuevalue.Equals("True")) ? "1" : "0";
                            valueoldvalue = valueoldvalue.Equals("1") ? "1" : "0";
                        }
                        // Hidden and read-only rows are neither checked nor written.
                        if ((c1.Visible) && (!valueisreadonly))
                        {
                            if (valuedatatype.ToLower().Equals("int"))
                            {
                                long valueint = 0, defaultint = 0, maximumint = 0;
                                // A failed parse leaves 0, so a non-numeric entry fails the
                                // minimum check instead of throwing a parse error. For example,
                                // "abc" for ServerIISBGinterval gives 0 < 10000.
                                long.TryParse(valuevalue, out valueint);
                                long.TryParse(valuedefault, out defaultint);
                                long.TryParse(valuemaximum, out maximumint);
                                if (valueint < defaultint)
                                {
                                    throw new Exception("Minimum value " + defaultint + " to " + maximumint + " allowed.");
                                }
                                // The upper-bound failure uses the same message text, built from
                                // defaultint and maximumint.
                                if (maximumint < valueint)
                                {
                                    throw new Exception("Minimum value " + defaultint + " to " + maximumint + " allowed.");
                                }
                            }

                            // For bool rows the value is already "1" or "0" at this point, so this
                            // check only ever rejects text and int rows.
                            if (valuevalue.Trim().Length.Equals(0))
                            {
                                throw new Exception("Empty value not allowed.");
                            }

                            if (valuecrmlogin)
                            {
                                // The compare ignores case and surrounding spaces, so an unchanged
                                // guarded row is skipped without a login prompt.
                                if (!valueoldvalue.ToLower().Trim().Equals(valuevalue.ToLower().Trim()))
                                {
                                    if (!crmlogged)
                                    {
                                        // The prompt appears only when a guarded row has actually
                                        // changed, and the result is kept in crmlogged.
                                        crmlogged = Activation.LoginCRM.LoginScreen(Activation.LoginCRM.loginType.AdminWrongAttempts, "4", true);
                                    }
                                    // If the login fails, this row is skipped with no message, the
                                    // loop goes on, and the form still closes afterwards.
                                    if (crmlogged)
                                    {
                                        Tools.Common.SetupConfigIni.write(readkey, valuevalue, readsection);
                                    }
                                }
                            }
                            else
                            {
                                // Unguarded rows are written again even when unchanged.
                                Tools.Common.SetupConfigIni.write(readkey, valuevalue, readsection);
                            }
                        }
                    }                    
                    // Reached only when no row threw.
                    this.Close();                    
                }
            }
            catch (Exception er)
            {
                // Validation failures surface here as their message text, and the form stays open
                // so the user can correct the value.
                MessageBox.Show(er.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Releases designer components when disposing, then defers to the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid fills the upper panel, and Save and Close dock right in a fixed-height lower
        /// panel. Both buttons route to Button_Click. Users cannot add, delete or resize rows. With
        /// the control box off, the Close button is the way out.
        /// </summary>
        private void InitializeComponent()
        {
            this.spc_Main = new System.Windows.Forms.SplitContainer();
            this.dgv_Setting = new System.Windows.Forms.DataGridView();
            this.but_Save = new System.Windows.Forms.Button();
            this.but_Close = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).BeginInit();
            this.spc_Main.Panel1.SuspendLayout();
            this.spc_Main.Panel2.SuspendLayout();
            this.spc_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Setting)).BeginInit();
            this.SuspendLayout();
            // 
            // spc_Main
            // 
            this.spc_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Main.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.spc_Main.IsSplitterFixed = true;
            this.spc_Main.Location = new System.Drawing.Point(0, 0);
            this.spc_Main.Name = "spc_Main";
            this.spc_Main.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spc_Main.Panel1.Controls.Add(this.dgv_Setting);
            this.spc_Main.Panel2.Controls.Add(this.but_Save);
            this.spc_Main.Panel2.Controls.Add(this.but_Close);
            this.spc_Main.Size = new System.Drawing.Size(673, 456);
            this.spc_Main.SplitterDistance = 421;
            this.spc_Main.SplitterWidth = 1;
            this.spc_Main.TabIndex = 0;
            // 
            // dgv_Setting
            // 
            this.dgv_Setting.AllowUserToAddRows = false;
            this.dgv_Setting.AllowUserToDeleteRows = false;
            this.dgv_Setting.AllowUserToResizeColumns = false;
            this.dgv_Setting.AllowUserToResizeRows = false;
            this.dgv_Setting.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_Setting.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_Setting.ColumnHeadersVisible = false;
            this.dgv_Setting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_Setting.Location = new System.Drawing.Point(0, 0);
            this.dgv_Setting.MultiSelect = false;
            this.dgv_Setting.Name = "dgv_Setting";
            this.dgv_Setting.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
            this.dgv_Setting.RowTemplate.Height = 30;
            this.dgv_Setting.ShowCellErrors = false;
            this.dgv_Setting.ShowEditingIcon = false;
            this.dgv_Setting.ShowRowErrors = false;
            this.dgv_Setting.Size = new System.Drawing.Size(673, 421);
            this.dgv_Setting.TabIndex = 0;
            // 
            // but_Save
            // 
            this.but_Save.Dock = System.Windows.Forms.DockStyle.Right;
            this.but_Save.Location = new System.Drawing.Point(523, 0);
            this.but_Save.Name = "but_Save";
            this.but_Save.Size = new System.Drawing.Size(75, 34);
            this.but_Save.TabIndex = 1;
            this.but_Save.Text = "Save";
            this.but_Save.UseVisualStyleBackColor = true;
            this.but_Save.Click += new System.EventHandler(this.Button_Click);
            // 
            // but_Close
            // 
            this.but_Close.Dock = System.Windows.Forms.DockStyle.Right;
            this.but_Close.Location = new System.Drawing.Point(598, 0);
            this.but_Close.Name = "but_Close";
            this.but_Close.Size = new System.Drawing.Size(75, 34);
            this.but_Close.TabIndex = 0;
            this.but_Close.Text = "Close";
            this.but_Close.UseVisualStyleBackColor = true;
            this.but_Close.Click += new System.EventHandler(this.Button_Click);
            // 
            // ToolsConfigurationSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(673, 456);
            this.ControlBox = false;
            this.Controls.Add(this.spc_Main);
            this.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "ToolsConfigurationSetting";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Tools Configuration Setting";
            this.spc_Main.Panel1.ResumeLayout(false);
            this.spc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).EndInit();
            this.spc_Main.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Setting)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
