/*
 * Downloads one URL to a local file while showing its progress in a small fixed window, then
 * closes itself. Once the form is shown, a WebClient starts an asynchronous download. Its progress
 * events drive the bar as a whole-number percentage, and its completion event checks the saved
 * file before closing. The three constructor strings are the shared state: the source URL, a
 * display name used in the bar text and the error caption, and the target path.
 */
namespace Calleria.Shortcut
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Net;
    using System.Windows.Forms;

    public class DownloadProcessWindow : Form
    {
        private IContainer components;
        private string _downloadFileName = "";
        private string _saveLoactionWithFileName = "";
        private string _url = "";
        private ProgBar.ProgBarPlus progBarPlus1;

        public DownloadProcessWindow(string url, string downloadFileName, string saveLoactionWithFileName)
        {
            this.InitializeComponent();
            this._url = url;
            this._downloadFileName = downloadFileName;
            this._saveLoactionWithFileName = saveLoactionWithFileName;
        }

        /// <summary>
        /// Reports problems only through a message box and never rethrows; the finally block closes
        /// the form on success and failure alike.
        /// </summary>
        private void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            this.progBarPlus1.TextFormat = "Completed";
            try
            {
                if (File.Exists(this._saveLoactionWithFileName))
                {
                    FileInfo info = new FileInfo(this._saveLoactionWithFileName);
                    // An existing file that is empty, or one left by a failed or cancelled
                    // download, is deleted before the exception reaches the catch below.
                    if (info.Length <= 0L || e.Error != null || e.Cancelled)
                    {
                        info.Delete();
                        throw new Exception("Download file size is zero. In relevant URL or File size zero found.");
                    }
                }
                else
                {
                    throw new Exception("Download file not found.");
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, exception.Message, this._downloadFileName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                base.Close();
            }
        }

        private void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Example: 512 of 2048 bytes gives 25.0, which is truncated to 25 on a bar whose Max
            // is 100; an unknown or zero total leaves the bar at 0.
            double bytesIn = double.Parse(e.BytesReceived.ToString());
            double totalBytes = double.Parse(e.TotalBytesToReceive.ToString());
            double percentage = (totalBytes > 0) ? ((bytesIn / totalBytes) * 100.0) : 0.0;
            this.progBarPlus1.Value = int.Parse(Math.Truncate(percentage).ToString());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void frmDownloadProcessWindow_Shown(object sender, EventArgs e)
        {
            WebClient client = new WebClient();
            this.progBarPlus1.Max = 100;
            this.progBarPlus1.TextFormat = this._downloadFileName + " Downloaded {0}% Done";
            client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.client_DownloadProgressChanged);
            client.DownloadFileCompleted += new AsyncCompletedEventHandler(this.client_DownloadFileCompleted);
            // Started from the UI thread, so WebClient raises both events there and the handlers
            // can update the bar directly.
            client.DownloadFileAsync(new Uri(this._url), this._saveLoactionWithFileName);
        }

        /// <summary>
        /// The window is topmost, centred and has no control box or taskbar entry; its Shown event
        /// is what starts the download.
        /// </summary>
        private void InitializeComponent()
        {
            ProgBar.cBlendItems items = new ProgBar.cBlendItems();
            ProgBar.cFocalPoints points = new ProgBar.cFocalPoints();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Calleria.Shortcut.DownloadProcessWindow));
            this.progBarPlus1 = new ProgBar.ProgBarPlus();
            base.SuspendLayout();
            items.iColor = new Color[] { Color.Navy, Color.Blue };
            items.iPoint = new float[] { 0f, 1f };
            this.progBarPlus1.BarColorBlend = items;
            this.progBarPlus1.BarColorSolid = Color.Green;
            this.progBarPlus1.BarColorSolidB = Color.White;
            this.progBarPlus1.BarLengthValue = 0x19;
            this.progBarPlus1.BarPadding = new Padding(0);
            this.progBarPlus1.BarStyleFill = ProgBar.ProgBarPlus.eBarStyle.HorizontalLinearGradientStyle;
            this.progBarPlus1.BarStyleLinear = LinearGradientMode.Horizontal;
            this.progBarPlus1.BarStyleTexture = null;
            this.progBarPlus1.BorderWidth = 1;
            this.progBarPlus1.Corners.All = 0;
            this.progBarPlus1.Corners.LowerLeft = 0;
            this.progBarPlus1.Corners.LowerRight = 0;
            this.progBarPlus1.Corners.UpperLeft = 0;
            this.progBarPlus1.Corners.UpperRight = 0;
            this.progBarPlus1.CylonInterval = (short) 1;
            this.progBarPlus1.CylonMove = 5f;
            this.progBarPlus1.Dock = DockStyle.Fill;
            points.CenterPoint = (PointF) resources.GetObject("cFocalPoints1.CenterPoint");
            points.FocusScales = (PointF) resources.GetObject("cFocalPoints1.FocusScales");
            this.progBarPlus1.FocalPoints = points;
            this.progBarPlus1.Location = new Point(0, 0);
            this.progBarPlus1.Name = "progBarPlus1";
            this.progBarPlus1.ShapeTextFont = new Font("Arial Black", 30f);
            this.progBarPlus1.Size = new Size(0x1e4, 0x23);
            this.progBarPlus1.TabIndex = 1;
            this.progBarPlus1.TextFormat = "Process {1}% Done";
            this.progBarPlus1.TextShow = ProgBar.ProgBarPlus.eTextShow.TextFormatStyle;
            this.progBarPlus1.Value = 0;
            this.AutoScaleDimensions = new SizeF(8f, 16f);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x1e4, 0x23);
            base.ControlBox = false;
            base.Controls.Add(this.progBarPlus1);
            this.Font = new Font("Verdana", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.Margin = new Padding(4);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmDownloadProcessWindow";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            base.TopMost = true;
            base.Shown += new EventHandler(this.frmDownloadProcessWindow_Shown);
            base.ResumeLayout(false);
        }
    }
}
