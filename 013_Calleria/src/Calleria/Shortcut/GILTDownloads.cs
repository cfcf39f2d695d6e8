/*
 * Shows a small topmost window listing thirteen language rows, each with a "Download" link cell,
 * and downloads and launches the matching GILT installer for the row that is double-clicked. The
 * double-click handler checks connectivity, builds the file name from the row header, and starts
 * an asynchronous download into a new temporary folder. Progress events then update the bar. The
 * completion handler runs the file as administrator, or reports a problem, and deletes it either
 * way. The grid is disabled from the double-click until completion or an early failure, so a
 * second download cannot be started while one is pending.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Net;
using System.IO;
using Calleria.Tools.Common;
using GarreDor.Utilities;

namespace Calleria.Shortcut
{
    public class GILTDownloads : Form
    {
        private IContainer components;
        private DataGridView dgv_GILTDownloads;
        private SplitContainer spc_Main;

        /// <summary>
        /// Path of the current download target. It is cleared and rebuilt on each double-click and
        /// read back by the completion handler.
        /// </summary>
        String downloadedFilePath=string.Empty;
        private ProgBar.ProgBarPlus progBarPlus1;

        public GILTDownloads()
        {
            InitializeComponent();
            this.Width = 250;
            this.Height = 363;

            // Only one visible cell per row. The language name sits in the row header, and the
            // double-click handler turns that header text into both the file name and the progress
            // caption.
            dgv_GILTDownloads.Columns.Add("Download", "Download");
            dgv_GILTDownloads.Columns["Download"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgv_GILTDownloads.Columns["Download"].DefaultCellStyle.Font = new Font("Vardana", 10, FontStyle.Italic | FontStyle.Underline);
            dgv_GILTDownloads.Columns["Download"].DefaultCellStyle.ForeColor = Color.Blue;

            int i=0;
            // Rows.Add returns the new row's index. Each block below repeats this pattern, so a
            // new language needs only another block whose header matches a server file name.
            i = dgv_GILTDownloads.Rows.Add();
            dgv_GILTDownloads.Rows[i].Cells["Download"].Value = "Download";
            dgv_GILTDownloads.Rows[i].HeaderCell.Value = "Tamil";

            i = dgv_GILTDownloads.Rows.Add();
            dgv_GILTDownloads.Rows[i].Cells["Download"].Value = "Download";
            dgv_GILTDownloads.Rows[i].HeaderCell.Value = "Arabic";

            i = dgv_GILTDownloads.Rows.Add();
            dgv_GILTDownloads.Rows[i].Cells["Download"].Value = "Download";
            dgv_GILTDownloads.Rows[i].HeaderCell.Value = "Bengali";

            i = dgv_GILTDownloads.Rows.Add();
            dgv_GILTDownloads.Rows[i].Cells["Download"].Value = "Download";
            dgv_GILTDownloads.Rows[i].HeaderCell.Value = "Gujarati";

            i = dgv_GILTDownloads.Rows.Add();
            dgv_GILTDownloads.Rows[i].Cells["Download"].Value = "Download";
            dgv_GILTDownloads.Rows[i].HeaderCell.Value = "Kannada";

            i = dgv_GILTDownloads.Rows.Add();
            dgv_GILTDownloads.Rows[i].Cells["Download"].Value = "Download";
            dgv_GILTDownloads.Rows[i].HeaderCell.Value = "Malayalam";

            i = dgv_GILTDownloads.Rows.Add();
            dgv_GILTDownloads.Rows[i].Cells["Download"].Value = "Download";
            dgv_GILTDownloads.Rows[i].HeaderCell.Value = "Marathi";

            i = dgv_GILTDownloads.Rows.Add();
            dgv_GILTDownloads.Rows[i].Cells["Download"].Value = "Download";
            dgv_GILTDownloads.Rows[i].HeaderCell.Value = "Nepali";

            i = dgv_GILTDownloads.Rows.Add();
            dgv_GILTDownloads.Rows[i].Cells["Download"].Value = "Download";
            dgv_GILTDownloads.Rows[i].HeaderCell.Value = "Oriya";

            i = dgv_GILTDownloads.Rows.Add();
            dgv_GILTDownloads.Rows[i].Cells["Download"].Value = "Download";
            dgv_GILTDownloads.Rows[i].HeaderCell.Value = "Punjabi";

            i = dgv_GILTDownloads.Rows.Add();
            dgv_GILTDownloads.Rows[i].Cells["Download"].Value = "Download";
            dgv_GILTDownloads.Rows[i].HeaderCell.Value = "Sanskrit";

            i = dgv_GILTDownloads.Rows.Add();
            dgv_GILTDownloads.Rows[i].Cells["Download"].Value = "Download";
            dgv_GILTDownloads.Rows[i].HeaderCell.Value = "Telugu";

            i = dgv_GILTDownloads.Rows.Add();
            dgv_GILTDownloads.Rows[i].Cells["Download"].Value = "Download";
            dgv_GILTDownloads.Rows[i].HeaderCell.Value = "Urdu";
        }

        /// <summary>
        /// Converts byte counts to a whole percentage. For example, 512 of 2048 bytes gives 25.0,
        /// which is truncated to 25.
        /// </summary>
        void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            double bytesIn = double.Parse(e.BytesReceived.ToString());
            double totalBytes = double.Parse(e.TotalBytesToReceive.ToString());
            // TotalBytesToReceive is -1 when the server sends no length, so this guard shows 0
            // instead of a negative or undefined value.
            double percentage = totalBytes > 0 ? bytesIn / totalBytes * 100 : 0;
            progBarPlus1.Value = int.Parse(Math.Truncate(percentage).ToString());
        }

        /// <summary>
        /// Runs once the async download ends, whether it succeeded, failed or was cancelled, so all
        /// three cases arrive here.
        /// </summary>
        void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            progBarPlus1.TextFormat = "Completed";
            try
            {
                if (File.Exists(downloadedFilePath))
                {
                    FileInfo fi=new FileInfo(downloadedFilePath);
                    // The else branch covers an empty file as well as an error or cancellation,
                    // even though its message mentions only a zero size.
                    if (fi.Length > 0 && e.Error == null && !e.Cancelled)
                    {
                        systemAPI.excuteRunProcessAsAdministrator(downloadedFilePath,"",false);
                        fi.Delete();
                        this.Close();
                    }
                    else
                    {
                        fi.Delete();
                        MessageBox.Show("Download file size is zero. In relevant URL or File size zero found.", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                }
                else
                {
                    MessageBox.Show("Download file not found.", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            { 
                // Re-enables the grid on every path out of the completion handler, including the
                // error dialogs.
                dgv_GILTDownloads.Enabled=true;
            }
        }

        private void dgv_GILTDownloads_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Disabled first so repeated double-clicks cannot start overlapping downloads.
                // Each later exit path re-enables it.
                dgv_GILTDownloads.Enabled=false;
                if (InternetCommon.IsInternetAvailable())
                {
                    downloadedFilePath = string.Empty;

                    DataGridView dgv = (DataGridView)sender;
                    WebClient client = new WebClient();

                    this.progBarPlus1.Max = 100;
                    this.progBarPlus1.TextFormat = dgv.Rows[e.RowIndex].HeaderCell.Value + " Downloaded {0}% Done";

                    // A fresh GUID-named folder gives each download its own directory, so the
                    // fixed file name never collides with an earlier file.
                    string tempFolder = Path.GetTempPath() +Guid.NewGuid();

                    if (Directory.Exists(tempFolder))
                    {
                        Directory.Delete(tempFolder);
                    }

                    if (!Directory.Exists(tempFolder))
                    {
                        Directory.CreateDirectory(tempFolder);
                    }

                    // For the "Tamil" row this gives GILTTamil.exe.
                    string fileName = "GILT" + dgv.Rows[e.RowIndex].HeaderCell.Value.ToString() + ".exe";

                    downloadedFilePath = tempFolder + "\\" + fileName;

                    string fileLocation = "http://" + SetupConfigIni.read("CrmUrl", "InstallSettings") + "/gilt/" + fileName;

                    // Handlers are attached before the download starts so no progress or
                    // completion event is missed.
                    client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                    client.DownloadFileCompleted += new AsyncCompletedEventHandler(client_DownloadFileCompleted);
                    // Returns at once. The grid stays disabled until the completion handler's
                    // finally block runs.
                    client.DownloadFileAsync(new Uri(fileLocation), downloadedFilePath);
                }
                else
                {
                    // With no connection the grid is re-enabled here, because no completion event
                    // will follow.
                    MessageBox.Show("No Internet.", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    dgv_GILTDownloads.Enabled=true;
                }

            }
            catch (Exception ex)
            {
                // Any exception before the download starts, such as a folder or configuration
                // failure, would otherwise leave the grid disabled.
                dgv_GILTDownloads.Enabled = true;
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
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
        /// The layout splits the window horizontally: the grid fills the upper 288 pixels and the
        /// progress bar fills the strip below. Only the grid's double-click event is wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GILTDownloads));
            this.dgv_GILTDownloads = new System.Windows.Forms.DataGridView();
            this.spc_Main = new System.Windows.Forms.SplitContainer();
            this.progBarPlus1 = new ProgBar.ProgBarPlus();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_GILTDownloads)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).BeginInit();
            this.spc_Main.Panel1.SuspendLayout();
            this.spc_Main.Panel2.SuspendLayout();
            this.spc_Main.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgv_GILTDownloads
            // 
            this.dgv_GILTDownloads.AllowUserToAddRows = false;
            this.dgv_GILTDownloads.AllowUserToDeleteRows = false;
            this.dgv_GILTDownloads.AllowUserToOrderColumns = true;
            this.dgv_GILTDownloads.AllowUserToResizeColumns = false;
            this.dgv_GILTDownloads.AllowUserToResizeRows = false;
            this.dgv_GILTDownloads.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_GILTDownloads.ColumnHeadersVisible = false;
            this.dgv_GILTDownloads.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dgv_GILTDownloads.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_GILTDownloads.Location = new System.Drawing.Point(0, 0);
            this.dgv_GILTDownloads.MultiSelect = false;
            this.dgv_GILTDownloads.Name = "dgv_GILTDownloads";
            this.dgv_GILTDownloads.ReadOnly = true;
            this.dgv_GILTDownloads.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
            this.dgv_GILTDownloads.Size = new System.Drawing.Size(241, 288);
            this.dgv_GILTDownloads.TabIndex = 0;
            this.dgv_GILTDownloads.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_GILTDownloads_CellDoubleClick);
            // 
            // spc_Main
            // 
            this.spc_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Main.IsSplitterFixed = true;
            this.spc_Main.Location = new System.Drawing.Point(0, 0);
            this.spc_Main.Name = "spc_Main";
            this.spc_Main.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_Main.Panel1
            // 
            this.spc_Main.Panel1.Controls.Add(this.dgv_GILTDownloads);
            // 
            // spc_Main.Panel2
            // 
            this.spc_Main.Panel2.Controls.Add(this.progBarPlus1);
            this.spc_Main.Size = new System.Drawing.Size(241, 327);
            this.spc_Main.SplitterDistance = 288;
            this.spc_Main.SplitterWidth = 1;
            this.spc_Main.TabIndex = 1;
            // 
            // progBarPlus1
            // 
            ProgBar.cBlendItems cBlendItems1 = new ProgBar.cBlendItems();
            cBlendItems1.iColor = new System.Drawing.Color[] {
        System.Drawing.Color.Navy,
        System.Drawing.Color.Blue};
            cBlendItems1.iPoint = new float[] {
        0F,
        1F};
            this.progBarPlus1.BarColorBlend = cBlendItems1;
            this.progBarPlus1.BarColorSolid = System.Drawing.Color.Green;
            this.progBarPlus1.BarColorSolidB = System.Drawing.Color.White;
            this.progBarPlus1.BarLengthValue = ((short)(25));
            this.progBarPlus1.BarPadding = new System.Windows.Forms.Padding(0);
            this.progBarPlus1.BarStyleFill = ProgBar.ProgBarPlus.eBarStyle.SolidColor;
            this.progBarPlus1.BarStyleLinear = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.progBarPlus1.BarStyleTexture = null;
            this.progBarPlus1.BorderWidth = ((short)(1));
            this.progBarPlus1.Corners.All = ((short)(0));
            this.progBarPlus1.Corners.LowerLeft = ((short)(0));
            this.progBarPlus1.Corners.LowerRight = ((short)(0));
            this.progBarPlus1.Corners.UpperLeft = ((short)(0));
            this.progBarPlus1.Corners.UpperRight = ((short)(0));
            this.progBarPlus1.CylonInterval = ((short)(1));
            this.progBarPlus1.CylonMove = 5F;
            this.progBarPlus1.Dock = System.Windows.Forms.DockStyle.Fill;
            ProgBar.cFocalPoints cFocalPoints2 = new ProgBar.cFocalPoints();
            cFocalPoints2.CenterPoint = ((System.Drawing.PointF)(resources.GetObject("cFocalPoints2.CenterPoint")));
            cFocalPoints2.FocusScales = ((System.Drawing.PointF)(resources.GetObject("cFocalPoints2.FocusScales")));
            this.progBarPlus1.FocalPoints = cFocalPoints2;
            this.progBarPlus1.Location = new System.Drawing.Point(0, 0);
            this.progBarPlus1.Name = "progBarPlus1";
            this.progBarPlus1.ShapeTextFont = new System.Drawing.Font("Arial Black", 30F);
            this.progBarPlus1.Size = new System.Drawing.Size(241, 38);
            this.progBarPlus1.TabIndex = 1;
            this.progBarPlus1.TextFormat = "Process {1}% Done";
            this.progBarPlus1.TextShow = ProgBar.ProgBarPlus.eTextShow.Percent;
            this.progBarPlus1.Value = 0;
            // 
            // GILTDownloads
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(241, 327);
            this.Controls.Add(this.spc_Main);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GILTDownloads";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Google Input Language Tools Downloads";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.dgv_GILTDownloads)).EndInit();
            this.spc_Main.Panel1.ResumeLayout(false);
            this.spc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).EndInit();
            this.spc_Main.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
