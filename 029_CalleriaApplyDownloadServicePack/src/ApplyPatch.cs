/*
 * Applies every downloaded service pack in the install folder's DownloadServicePack directory, one
 * file at a time in name order. Once the form is shown, loadData works out the install path and
 * stops early if DBConnectedWho.clientSystemRunning reports true. Otherwise it lists each file in
 * the grid, then for each row runs the file silently, runs the extracted ServicePack program and
 * checks for the ServicePack.suc marker. Any failure shows the Retry/Close panel and ends the
 * loop. Whether that panel is still collapsed at the end decides whether the application exits.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Calleria.Tools.Common;
using GarreDor.Common;
using GarreDor.Utilities;
using Microsoft.Win32;

namespace Calleria.ApplyDownloadServicePack
{
    public class ApplyPatch : Form
    {
        private System.ComponentModel.IContainer components = null;
        private DataGridView dgv_Details;
        private SplitContainer spc_Main;
        private Button but_Retry;
        private Button but_Close;

        public ApplyPatch()
        {
            InitializeComponent();
        }

        private void ApplyPatch_Shown(object sender, EventArgs e)
        {
            // StartPosition is Manual, so this pins the window to the screen's top-left corner.
            this.Left = 0;
            this.Top = 0;
            // Panel2 holds Retry and Close, and its collapsed state doubles as the success flag
            // read at the end of loadData.
            spc_Main.Panel2Collapsed = true;
            loadData();
        }

        private void loadData()
        {
            this.Cursor = Cursors.WaitCursor;
            string InstallPath = string.Empty;

            try
            {
                SubApplicationInstallationPath variable = new SubApplicationInstallationPath(true);
                // An empty or blank ApplicationName falls back to the registry value
                // "InstallPath". Otherwise the resolved InstallationPath is used.
                InstallPath = variable.ApplicationName.Trim().Equals("") ? new RegistryClass().Read("InstallPath") : variable.InstallationPath;

                // When this returns true, the buttons are shown and the method returns, so the
                // user can close the client and press Retry.
                if (DBConnectedWho.clientSystemRunning(dgv_Details))
                {
                    this.Cursor = Cursors.Default;
                    spc_Main.Panel2Collapsed = false;
                    MessageBox.Show("Application Running in Client. Please close then try again", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // The grid is rebuilt from nothing on every call, so a Retry never duplicates
                // columns or rows. Later code looks the columns up by these names.
                dgv_Details.DataSource = null;
                dgv_Details.Rows.Clear();
                dgv_Details.Columns.Clear();
                dgv_Details.ColumnHeadersVisible = true;
                dgv_Details.RowHeadersVisible = false;
                dgv_Details.Columns.Add("No", "No.");
                dgv_Details.Columns.Add("Status", "Service Pack Status");
                dgv_Details.Columns.Add("Version", "Version");
                dgv_Details.Columns.Add("Path", "Path");
                dgv_Details.Columns["Path"].Visible = false;
                dgv_Details.Columns["No"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgv_Details.Columns["Status"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgv_Details.Columns["Version"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgv_Details.Visible = true;
                dgv_Details.Refresh();

                Refresh();
                // These sleeps run on the UI thread and block the form, so each Refresh stays
                // visible for about a second before the next step.
                Thread.Sleep(1000);

                string ServicePackPath = InstallPath + @"\DownloadServicePack";
                string ExtractPath = InstallPath + @"\ServicePack\Bin\Calleria.ServicePack.exe";
                // Mono runs the program by the path as given: through '\' its folder, with the dlls beside it, is not found
                if (Path.DirectorySeparatorChar == '/') { ExtractPath = ExtractPath.Replace('\\', '/'); }

                DirectoryInfo Dir = new DirectoryInfo(ServicePackPath);
                // Every file in the folder is taken, whatever its extension, sorted by name as
                // text, so "1.2.exe" runs before "1.3.exe".
                FileInfo[] ZipFiles = Dir.GetFiles().OrderBy(p => p.Name).ToArray();

                if (ZipFiles.Length > 0)
                {
                    foreach (FileInfo F in ZipFiles)
                    {
                        // Rows.Add returns the new row's zero-based index, and the No column shows
                        // it one-based: the first file gets 1.
                        int i = dgv_Details.Rows.Add();
                        dgv_Details.Rows[i].Cells["No"].Value = i + 1;
                        dgv_Details.Rows[i].Cells["Status"].Value = "Not Apply";
                        // Removes ".exe" wherever it occurs in the name, so "SP1.exe" shows as
                        // "SP1".
                        dgv_Details.Rows[i].Cells["Version"].Value = F.Name.Replace(".exe", "");
                        dgv_Details.Rows[i].Cells["Path"].Value = F.FullName;
                    }
                    Refresh();
                    Thread.Sleep(1000);
                    for (int i = 0; i < dgv_Details.Rows.Count; i++)
                    {
                        dgv_Details.Rows[i].Cells["Status"].Value = "Extracting....";
                        dgv_Details.Refresh();
                        Thread.Sleep(1000);
                        using (Process extracting = new Process())
                        {
                            extracting.StartInfo.FileName = dgv_Details.Rows[i].Cells["Path"].Value.ToString();
                            // WaitForExit makes the check for ExtractPath below run only after
                            // this process has finished.
                            extracting.StartInfo.Arguments = "/VERYSILENT";
                            extracting.Start();
                            extracting.WaitForExit();
                        }
                        Refresh();
                        Thread.Sleep(1000);
                        // The extracted program existing at ExtractPath is the only sign that this
                        // step worked.
                        if (File.Exists(ExtractPath))
                        {
                            dgv_Details.Rows[i].Cells["Status"].Value = "Service Pack Running";
                            dgv_Details.Refresh();
                            Thread.Sleep(1000);

                            // Removing any old marker first means the check after the run can only
                            // see a marker written by this run.
                            if (File.Exists(InstallPath + @"\ServicePackLog\ServicePack.suc"))
                            {
                                File.Delete(InstallPath + @"\ServicePackLog\ServicePack.suc");
                            }

                            // The window stays minimized while the external program runs and is
                            // restored once it exits.
                            WindowState = FormWindowState.Minimized;
                            using (Process extracting = new Process())
                            {
                                extracting.StartInfo.FileName = ExtractPath;

                                // Only the last row gets "true". With 3 rows, rows 0 and 1 pass
                                // "downloadsp false" and row 2 passes "downloadsp true".
                                if (dgv_Details.Rows.Count.Equals(i + 1))
                                {
                                    extracting.StartInfo.Arguments = "downloadsp true";
                                }
                                else
                                {
                                    extracting.StartInfo.Arguments = "downloadsp false";
                                }

                                extracting.Start();
                                extracting.WaitForExit();
                            }
                            WindowState = FormWindowState.Normal;
                            Refresh();

                            if (File.Exists(InstallPath + @"\ServicePackLog\ServicePack.suc"))
                            {
                                dgv_Details.Rows[i].Cells["Status"].Value = "Service Pack Completed";
                                dgv_Details.Refresh();
                                Thread.Sleep(1000);
                                // The file is deleted only after success, so a Retry lists just
                                // the files that remain.
                                File.Delete(dgv_Details.Rows[i].Cells["Path"].Value.ToString());
                            }
                            else
                            {
                                spc_Main.Panel2Collapsed = false;
                                MessageBox.Show("Previouse Service Pack Status Is Failed. Unable To Continue Service Pack.", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                // Leaving the loop keeps the later rows at "Not Apply" and leaves
                                // the panel visible.
                                break;
                            }
                        }
                        else
                        {
                            spc_Main.Panel2Collapsed = false;
                            MessageBox.Show("Service Pack Exe File Not Found In " + ExtractPath + Environment.NewLine + "Problem In File Extracting. Unable To Continue Service Pack.", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            break;
                        }
                        Refresh();
                        Thread.Sleep(1000);
                    }
                }
                else
                {
                    // With no files, nothing runs and the panel is shown.
                    spc_Main.Panel2Collapsed = false;
                    MessageBox.Show("Service Pack Exe File Not Found In " + ExtractPath, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            catch (Exception ex)
            {
                // Restores the window in case the exception came while it was minimized during a
                // run.
                WindowState = FormWindowState.Normal;
                spc_Main.Panel2Collapsed = false;
                MessageBox.Show(ex.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            this.Cursor = Cursors.Default;

            try
            {
                // Clears the marker whatever the outcome, and ignores any error from the delete.
                if (File.Exists(InstallPath + @"\ServicePackLog\ServicePack.suc"))
                {
                    File.Delete(InstallPath + @"\ServicePackLog\ServicePack.suc");
                }
            }
            catch
            {
            }

            // The panel is still collapsed only if no message branch ran, that is, when every file
            // completed.
            if (spc_Main.Panel2Collapsed)
            {
                Application.Exit();
                Application.ExitThread();
            }
        }

        private void ApplyPatch_Resize(object sender, EventArgs e)
        {
            // Every resize forces the size back to 516 by 351, and each button takes half the
            // split container's width.
            this.Width = 516;
            this.Height = 351;
            but_Retry.Width = spc_Main.Width / 2;
            but_Close.Width = but_Retry.Width;
        }

        private void but_Close_Click(object sender, EventArgs e)
        {
            Application.Exit();
            Application.ExitThread();
        }

        private void but_Retry_Click(object sender, EventArgs e)
        {
            // Hides the buttons again so that a fresh pass can use the collapsed state as its
            // success flag.
            spc_Main.Panel2Collapsed = true;
            loadData();
        }

        private void ApplyPatch_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every close request is cancelled, including the title-bar button, so the form is
            // left only through Application.Exit and ExitThread.
            e.Cancel = true;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes designer-held components only when called from Dispose() and not from the
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The form is TopMost with a fixed border and no maximize box. Both buttons dock left in
        /// Panel2, and their widths are reset in ApplyPatch_Resize.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgv_Details = new DataGridView();
            this.spc_Main = new SplitContainer();
            this.but_Close = new Button();
            this.but_Retry = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Details)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).BeginInit();
            this.spc_Main.Panel1.SuspendLayout();
            this.spc_Main.Panel2.SuspendLayout();
            this.spc_Main.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgv_Details
            // 
            this.dgv_Details.AllowUserToAddRows = false;
            this.dgv_Details.AllowUserToDeleteRows = false;
            this.dgv_Details.AllowUserToResizeColumns = false;
            this.dgv_Details.AllowUserToResizeRows = false;
            this.dgv_Details.BackgroundColor = System.Drawing.Color.White;
            this.dgv_Details.BorderStyle = BorderStyle.None;
            this.dgv_Details.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dgv_Details.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_Details.Dock = DockStyle.Fill;
            this.dgv_Details.GridColor = System.Drawing.Color.White;
            this.dgv_Details.Location = new System.Drawing.Point(0, 0);
            this.dgv_Details.Margin = new Padding(4);
            this.dgv_Details.MultiSelect = false;
            this.dgv_Details.Name = "dgv_Details";
            this.dgv_Details.ReadOnly = true;
            this.dgv_Details.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dgv_Details.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgv_Details.RowTemplate.Height = 25;
            this.dgv_Details.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgv_Details.ShowCellErrors = false;
            this.dgv_Details.ShowCellToolTips = false;
            this.dgv_Details.ShowEditingIcon = false;
            this.dgv_Details.ShowRowErrors = false;
            this.dgv_Details.Size = new System.Drawing.Size(516, 239);
            this.dgv_Details.TabIndex = 0;
            // 
            // spc_Main
            // 
            this.spc_Main.BorderStyle = BorderStyle.FixedSingle;
            this.spc_Main.Dock = DockStyle.Fill;
            this.spc_Main.Location = new System.Drawing.Point(0, 0);
            this.spc_Main.Margin = new Padding(4);
            this.spc_Main.Name = "spc_Main";
            this.spc_Main.Orientation = Orientation.Horizontal;
            this.spc_Main.Panel1.Controls.Add(this.dgv_Details);
            this.spc_Main.Panel2.Controls.Add(this.but_Close);
            this.spc_Main.Panel2.Controls.Add(this.but_Retry);
            this.spc_Main.Size = new System.Drawing.Size(518, 273);
            this.spc_Main.SplitterDistance = 241;
            this.spc_Main.SplitterWidth = 1;
            this.spc_Main.TabIndex = 1;
            // 
            // but_Close
            // 
            this.but_Close.BackColor = System.Drawing.Color.SteelBlue;
            this.but_Close.Cursor = Cursors.Hand;
            this.but_Close.Dock = DockStyle.Left;
            this.but_Close.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.but_Close.FlatStyle = FlatStyle.Flat;
            this.but_Close.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_Close.ForeColor = System.Drawing.Color.White;
            this.but_Close.Location = new System.Drawing.Point(264, 0);
            this.but_Close.Margin = new Padding(4);
            this.but_Close.Name = "but_Close";
            this.but_Close.Size = new System.Drawing.Size(264, 29);
            this.but_Close.TabIndex = 3;
            this.but_Close.Text = "&Close";
            this.but_Close.UseVisualStyleBackColor = false;
            this.but_Close.Click += new EventHandler(this.but_Close_Click);
            // 
            // but_Retry
            // 
            this.but_Retry.BackColor = System.Drawing.Color.SteelBlue;
            this.but_Retry.Cursor = Cursors.Hand;
            this.but_Retry.Dock = DockStyle.Left;
            this.but_Retry.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.but_Retry.FlatStyle = FlatStyle.Flat;
            this.but_Retry.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_Retry.ForeColor = System.Drawing.Color.White;
            this.but_Retry.Location = new System.Drawing.Point(0, 0);
            this.but_Retry.Margin = new Padding(4);
            this.but_Retry.Name = "but_Retry";
            this.but_Retry.Size = new System.Drawing.Size(264, 29);
            this.but_Retry.TabIndex = 2;
            this.but_Retry.Text = "&Retry";
            this.but_Retry.UseVisualStyleBackColor = false;
            this.but_Retry.Click += new EventHandler(this.but_Retry_Click);
            // 
            // ApplyPatch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(518, 273);
            this.Controls.Add(this.spc_Main);
            this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Margin = new Padding(4);
            this.MaximizeBox = false;
            this.Name = "ApplyPatch";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Download Service Pack Apply";
            this.TopMost = true;
            this.FormClosing += new FormClosingEventHandler(this.ApplyPatch_FormClosing);
            this.Shown += new EventHandler(this.ApplyPatch_Shown);
            this.Resize += new EventHandler(this.ApplyPatch_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Details)).EndInit();
            this.spc_Main.Panel1.ResumeLayout(false);
            this.spc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).EndInit();
            this.spc_Main.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
