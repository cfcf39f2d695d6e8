/*
 * Offers the user two ways to get a needed file, downloading it or picking a local copy, then
 * places it in a target folder under a fixed name and can start it. The constructor copies all
 * settings into static fields, which the button and WebClient handlers read later. Because those
 * fields are static, every open instance sees the values of the most recently constructed form. A
 * download is staged in TEMP; progress events lock the buttons and the completion handler unlocks
 * them, then extracts or copies the file and may launch it.
 */
namespace Calleria.Shortcut
{
    using Calleria.Tools;
    using Calleria.Tools.Common;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Net;
    using System.Windows.Forms;

    public class DownloadFile : Form
    {
        private IContainer components;
        /// <summary>
        /// The final target path is always _saveLoaction, a backslash and _exactFileName, and both
        /// the download path and the pick-a-file path write to it.
        /// </summary>
        private static string _url = "";
        private static string _downloadFileName = "";
        private static string _saveLoaction = "";
        private static string _exactFileName = "";
        private static bool _runDownloadFile = false;
        private static string _zipFilePath = "";
        private static string _downloadTemp = "";
        private static string _ofdInitialDirectory = "";
        private static string _ofdTitle = "";
        private static string _ofdDefaultExt = "";
        private static string[] _ofdFilter;
        private static bool _ofdMultiselect = false;
        private Button but_Close;
        private Button but_Download;
        private Button but_NoIHaveFile;
        private Label lbl_Message;
        private ProgBar.ProgBarPlus progBarPlus1;
        private SplitContainer sc_Main;

        public DownloadFile(string url, string exactFileName, string downloadFileName, string saveLoaction, bool runDownloadFile, string zipFilePath, string ofdInitialDirectory, string ofdTitle, string ofdDefaultExt, string[] ofdFilter, bool ofdMultiselect, bool hideButton_NoIHaveFile)
        {
            this.InitializeComponent();
            // Sets the form and splitter sizes again after InitializeComponent; the splitter
            // values match the ones it has already set.
            base.Width = 0x1e3;
            base.Height = 0xd0;
            this.sc_Main.Width = 0x1d9;
            this.sc_Main.Height = 0xa9;
            this.sc_Main.SplitterDistance = 0x89;
            _url = url;
            _downloadFileName = downloadFileName;
            _saveLoaction = saveLoaction;
            _exactFileName = exactFileName;
            _runDownloadFile = runDownloadFile;
            _zipFilePath = zipFilePath;
            // Downloads land in the TEMP directory first, which is created here if absent, and are
            // later copied or extracted to the save location.
            _downloadTemp = Environment.GetEnvironmentVariable("TEMP");
            if (!Directory.Exists(_downloadTemp))
            {
                Directory.CreateDirectory(_downloadTemp);
            }
            _ofdInitialDirectory = ofdInitialDirectory;
            _ofdTitle = ofdTitle;
            _ofdDefaultExt = ofdDefaultExt;
            _ofdFilter = ofdFilter;
            _ofdMultiselect = ofdMultiselect;
            this.lbl_Message.Text = "Please click on download button " + downloadFileName + " download process start. If file is found then click on \"I have file\"";
            if (hideButton_NoIHaveFile)
            {
                this.but_NoIHaveFile.Visible = false;
                this.lbl_Message.Text = "Please click on download button. " + downloadFileName + " download process start.";
            }
        }

        private void but_Close_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void but_Download_Click(object sender, EventArgs e)
        {
            // Connectivity is checked first; without it no WebClient is created and only a message
            // is shown.
            if (InternetCommon.IsInternetAvailable())
            {
                WebClient client = new WebClient();
                this.progBarPlus1.Max = 100;
                this.progBarPlus1.TextFormat = _downloadFileName + " Downloaded {0}% Done";
                client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.client_DownloadProgressChanged);
                client.DownloadFileCompleted += new AsyncCompletedEventHandler(this.client_DownloadFileCompleted);
                client.DownloadFileAsync(new Uri(_url + _downloadFileName), _downloadTemp + @"\" + _downloadFileName);
            }
            else
            {
                MessageBox.Show("No Internet.", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void but_NoIHaveFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            string str = "";
            // Joins the filter entries with semicolons, e.g. {"x", "y"} gives "x;y"; an empty
            // array gives an empty filter.
            for (int i = 0; i < _ofdFilter.Length; i++)
            {
                if (str.Length > 0)
                {
                    str = str + ";";
                }
                str = str + _ofdFilter[i];
            }
            dialog.InitialDirectory = _ofdInitialDirectory;
            dialog.RestoreDirectory = true;
            dialog.Title = _ofdTitle;
            dialog.DefaultExt = _ofdDefaultExt;
            dialog.Filter = str;
            dialog.CheckFileExists = true;
            dialog.CheckPathExists = true;
            dialog.Multiselect = _ofdMultiselect;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Buttons are disabled before copying; the success paths close the form, so only
                // the missing-file branch re-enables them.
                this.but_Download.Enabled = false;
                this.but_NoIHaveFile.Enabled = false;
                this.but_Close.Enabled = true;
                // Overwrites any existing target. With Multiselect on, FileName holds only the
                // first selection, so only that file is copied. A failing copy is not caught in
                // this method.
                File.Copy(dialog.FileName, _saveLoaction + @"\" + _exactFileName, true);
                if (_runDownloadFile)
                {
                    if (File.Exists(_saveLoaction + @"\" + _exactFileName))
                    {
                        Process.Start(_saveLoaction + @"\" + _exactFileName);
                        base.Close();
                    }
                    else
                    {
                        MessageBox.Show("File not found in " + _saveLoaction + @"\" + _exactFileName, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        this.but_Download.Enabled = true;
                        this.but_NoIHaveFile.Enabled = true;
                        this.but_Close.Enabled = true;
                    }
                }
                else
                {
                    base.Close();
                }
            }
        }

        /// <summary>
        /// Runs once when the asynchronous download ends, whether it succeeded, failed or was
        /// cancelled. The buttons are re-enabled first because the progress handler disabled them.
        /// </summary>
        private void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            this.progBarPlus1.TextFormat = "Completed";
            this.but_Download.Enabled = true;
            this.but_NoIHaveFile.Enabled = true;
            this.but_Close.Enabled = true;
            if (e.Error != null || e.Cancelled)
            {
                MessageBox.Show(e.Error != null ? e.Error.Message : "Download cancelled.", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            try
            {
                if (File.Exists(_downloadTemp + @"\" + _downloadFileName))
                {
                    FileInfo info = new FileInfo(_downloadTemp + @"\" + _downloadFileName);
                    // This is a substring test. ".zip" and ".rar" match, and so does a file with
                    // no extension, since Extension is then empty and every string contains the
                    // empty string. Matches go to sevenZip.unZip with _zipFilePath and extract
                    // into the save location, and the temp file is kept.
                    if (".zip,.rar".Contains(info.Extension))
                    {
                        sevenZip.unZip(_zipFilePath, _downloadTemp + @"\" + _downloadFileName, _saveLoaction);
                    }
                    else
                    {
                        // Other files are copied over any existing target under _exactFileName.
                        // The temp file is then deleted, and a failed delete is ignored so it
                        // cannot stop the launch.
                        File.Copy(_downloadTemp + @"\" + _downloadFileName, _saveLoaction + @"\" + _exactFileName, true);
                        try
                        {
                            File.Delete(_downloadTemp + @"\" + _downloadFileName);
                        }
                        catch
                        {
                        }
                    }
                    // The launch needs the expected target to exist; after an extraction that
                    // holds only if the archive produced a file named _exactFileName.
                    if (_runDownloadFile)
                    {
                        if (File.Exists(_saveLoaction + @"\" + _exactFileName))
                        {
                            Process.Start(_saveLoaction + @"\" + _exactFileName);
                            base.Close();
                        }
                        else
                        {
                            MessageBox.Show("File not found in " + _saveLoaction + @"\" + _exactFileName, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                    else
                    {
                        base.Close();
                    }
                }
                else
                {
                    MessageBox.Show("Download file not found in " + _saveLoaction + @"\" + _downloadFileName, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception exception)
            {
                // Failures while copying, extracting or launching end here; the form stays open
                // with its buttons enabled.
                MessageBox.Show(exception.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Every progress event locks all three buttons, so the form cannot be closed and no
            // action can be repeated while bytes arrive.
            this.but_Download.Enabled = false;
            this.but_NoIHaveFile.Enabled = false;
            this.but_Close.Enabled = false;
            double num = double.Parse(e.BytesReceived.ToString());
            double num2 = double.Parse(e.TotalBytesToReceive.ToString());
            // When the server sends no length the total is not positive and the bar is left
            // unchanged. Otherwise the percentage is truncated, e.g. 1,500 of 4,000 bytes gives
            // 37.5, shown as 37.
            if (num2 > 0)
            {
                double num3 = (num / num2) * 100.0;
                this.progBarPlus1.Value = int.Parse(Math.Truncate(num3).ToString());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The message label sits above the progress bar in the upper panel, and the three buttons
        /// are docked left in the fixed lower panel. The bar's focal points are read from the
        /// form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            ProgBar.cBlendItems items = new ProgBar.cBlendItems();
            ProgBar.cFocalPoints points = new ProgBar.cFocalPoints();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Calleria.Shortcut.DownloadFile));
            this.sc_Main = new SplitContainer();
            this.lbl_Message = new Label();
            this.progBarPlus1 = new ProgBar.ProgBarPlus();
            this.but_Close = new Button();
            this.but_NoIHaveFile = new Button();
            this.but_Download = new Button();
            this.sc_Main.Panel1.SuspendLayout();
            this.sc_Main.Panel2.SuspendLayout();
            this.sc_Main.SuspendLayout();
            base.SuspendLayout();
            this.sc_Main.Dock = DockStyle.Fill;
            this.sc_Main.FixedPanel = FixedPanel.Panel2;
            this.sc_Main.IsSplitterFixed = true;
            this.sc_Main.Location = new Point(0, 0);
            this.sc_Main.Margin = new Padding(3, 4, 3, 4);
            this.sc_Main.Name = "sc_Main";
            this.sc_Main.Orientation = Orientation.Horizontal;
            this.sc_Main.Panel1.Controls.Add(this.lbl_Message);
            this.sc_Main.Panel1.Controls.Add(this.progBarPlus1);
            this.sc_Main.Panel2.Controls.Add(this.but_Close);
            this.sc_Main.Panel2.Controls.Add(this.but_NoIHaveFile);
            this.sc_Main.Panel2.Controls.Add(this.but_Download);
            this.sc_Main.Size = new Size(0x1d9, 0xa9);
            this.sc_Main.SplitterDistance = 0x89;
            this.sc_Main.SplitterWidth = 1;
            this.sc_Main.TabIndex = 0;
            this.lbl_Message.BorderStyle = BorderStyle.FixedSingle;
            this.lbl_Message.Dock = DockStyle.Top;
            this.lbl_Message.Location = new Point(0, 0);
            this.lbl_Message.Name = "lbl_Message";
            this.lbl_Message.Size = new Size(0x1d9, 0x63);
            this.lbl_Message.TabIndex = 1;
            this.lbl_Message.TextAlign = ContentAlignment.MiddleCenter;
            items.iColor = new Color[] { Color.Navy, Color.Blue };
            float[] singleArray1 = new float[] { 0f, 1f };
            items.iPoint = singleArray1;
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
            this.progBarPlus1.Dock = DockStyle.Bottom;
            points.CenterPoint = (PointF) resources.GetObject("cFocalPoints1.CenterPoint");
            points.FocusScales = (PointF) resources.GetObject("cFocalPoints1.FocusScales");
            this.progBarPlus1.FocalPoints = points;
            this.progBarPlus1.Location = new Point(0, 0x65);
            this.progBarPlus1.Name = "progBarPlus1";
            this.progBarPlus1.ShapeTextFont = new Font("Arial Black", 30f);
            this.progBarPlus1.Size = new Size(0x1d9, 0x24);
            this.progBarPlus1.TabIndex = 0;
            this.progBarPlus1.TextFormat = "Process {1}% Done";
            this.progBarPlus1.TextShow = ProgBar.ProgBarPlus.eTextShow.TextFormatStyle;
            this.progBarPlus1.Value = 0;
            this.but_Close.BackColor = Color.BurlyWood;
            this.but_Close.Cursor = Cursors.Hand;
            this.but_Close.Dock = DockStyle.Left;
            this.but_Close.FlatStyle = FlatStyle.Flat;
            this.but_Close.Location = new Point(0x13a, 0);
            this.but_Close.Margin = new Padding(3, 4, 3, 4);
            this.but_Close.Name = "but_Close";
            this.but_Close.Size = new Size(0x9d, 0x1f);
            this.but_Close.TabIndex = 2;
            this.but_Close.Text = "Close";
            this.but_Close.UseVisualStyleBackColor = false;
            this.but_Close.Click += new EventHandler(this.but_Close_Click);
            this.but_NoIHaveFile.BackColor = Color.BurlyWood;
            this.but_NoIHaveFile.Cursor = Cursors.Hand;
            this.but_NoIHaveFile.Dock = DockStyle.Left;
            this.but_NoIHaveFile.FlatStyle = FlatStyle.Flat;
            this.but_NoIHaveFile.Location = new Point(0x9d, 0);
            this.but_NoIHaveFile.Margin = new Padding(3, 4, 3, 4);
            this.but_NoIHaveFile.Name = "but_NoIHaveFile";
            this.but_NoIHaveFile.Size = new Size(0x9d, 0x1f);
            this.but_NoIHaveFile.TabIndex = 1;
            this.but_NoIHaveFile.Text = "I have file";
            this.but_NoIHaveFile.UseVisualStyleBackColor = false;
            this.but_NoIHaveFile.Click += new EventHandler(this.but_NoIHaveFile_Click);
            this.but_Download.BackColor = Color.BurlyWood;
            this.but_Download.Cursor = Cursors.Hand;
            this.but_Download.Dock = DockStyle.Left;
            this.but_Download.FlatStyle = FlatStyle.Flat;
            this.but_Download.Location = new Point(0, 0);
            this.but_Download.Margin = new Padding(3, 4, 3, 4);
            this.but_Download.Name = "but_Download";
            this.but_Download.Size = new Size(0x9d, 0x1f);
            this.but_Download.TabIndex = 0;
            this.but_Download.Text = "Download";
            this.but_Download.UseVisualStyleBackColor = false;
            this.but_Download.Click += new EventHandler(this.but_Download_Click);
            this.AutoScaleDimensions = new SizeF(11f, 20f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.PaleGoldenrod;
            base.ClientSize = new Size(0x1d9, 0xa9);
            base.ControlBox = false;
            base.Controls.Add(this.sc_Main);
            this.Font = new Font("Verdana", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.Margin = new Padding(3, 4, 3, 4);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "DownloadFile";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Download File";
            this.sc_Main.Panel1.ResumeLayout(false);
            this.sc_Main.Panel2.ResumeLayout(false);
            this.sc_Main.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
