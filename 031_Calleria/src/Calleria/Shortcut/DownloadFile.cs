using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Calleria.Tools.Common;

namespace Calleria.Shortcut
{
    public class DownloadFile : Form
    {
        /// <summary>
        /// The fields are static, so every instance shares them, and the latest constructor call
        /// decides what the handlers of any open dialog use.
        /// </summary>
        private static string _url = "";
        private static string _downloadFileName = "";
        private static string _saveLoaction = "";
        private static string _exactFileName = "";
        private static bool _runDownloadFile = false;
        private static string _zipFilePath = "";
        private static string _downloadTemp = "";
        private static string[] _ofdFilter = null;
        private static string _ofdInitialDirectory = "";
        private static string _ofdTitle = "";
        private static string _ofdDefaultExt = "";
        private static bool _ofdMultiselect = false;

        /// <summary>
        /// downloadFileName is both the name appended to url and the name of the file in TEMP.
        /// exactFileName is the name the file gets in saveLoaction and the one launched when
        /// runDownloadFile is set. Passing hideButton_NoIHaveFile as true hides the local-file
        /// option and shortens the prompt.
        /// </summary>
        public DownloadFile(string url, string exactFileName, string downloadFileName, string saveLoaction, bool runDownloadFile, string zipFilePath, string ofdInitialDirectory, string ofdTitle, string ofdDefaultExt, string[] ofdFilter, bool ofdMultiselect, bool hideButton_NoIHaveFile)
        {
            InitializeComponent();
            // These fixed sizes are applied again after InitializeComponent; the splitter at 137
            // leaves the bottom panel for the row of buttons.
            Width = 483;
            Height = 208;
            sc_Main.Width = 473;
            sc_Main.Height = 169;
            sc_Main.SplitterDistance = 137;

            _url = url;
            _downloadFileName = downloadFileName;            
            _saveLoaction = saveLoaction;
            _exactFileName = exactFileName;
            _runDownloadFile = runDownloadFile;
            _zipFilePath = zipFilePath;
            // Downloads are staged in the folder named by the TEMP environment variable, which is
            // created here if it does not exist yet.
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

            lbl_Message.Text = "Please click on download button " + downloadFileName + " download process start. If file is found then click on \"I have file\"";

            if (hideButton_NoIHaveFile)
            {
                but_NoIHaveFile.Visible = false;
                lbl_Message.Text = "Please click on download button. " + downloadFileName + " download process start.";
            }
        }

        private void but_Download_Click(object sender, EventArgs e)
        {
            // When InternetCommon reports no connection, nothing starts and the user only sees a
            // message.
            if (Calleria.Tools.Common.InternetCommon.IsInternetAvailable())
            {
                WebClient client = new WebClient();
                progBarPlus1.Max = 100;
                progBarPlus1.TextFormat = _downloadFileName + " Downloaded {0}% Done";
                client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                client.DownloadFileCompleted += new AsyncCompletedEventHandler(client_DownloadFileCompleted);
                // The source address is _url with the file name appended directly, so _url must
                // already end with its separator. The call returns at once, and the outcome
                // arrives through the two handlers wired above.
                client.DownloadFileAsync(new Uri(_url + _downloadFileName), _downloadTemp + "\\" + _downloadFileName);
            }
            else
            {
                MessageBox.Show("No Internet.", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Runs on each progress report and disables all three buttons, so no second download, file
        /// pick or close can start until DownloadFileCompleted re-enables them.
        /// </summary>
        void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            but_Download.Enabled = false;
            but_NoIHaveFile.Enabled = false;
            but_Close.Enabled = false;
            double bytesIn, totalBytes, percentage;
            bytesIn = double.Parse(e.BytesReceived.ToString());
            totalBytes = double.Parse(e.TotalBytesToReceive.ToString());
            // A total of zero or less shows 0%. Otherwise, for example, 512 of 2048 bytes gives
            // 25.0, which is truncated to 25 for the bar.
            percentage = totalBytes > 0 ? bytesIn / totalBytes * 100 : 0;
            progBarPlus1.Value = int.Parse(Math.Truncate(percentage).ToString());
        }

        void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // The buttons are re-enabled before anything else so the dialog stays usable on every
            // outcome. An error or cancellation is reported and returns before any file is moved.
            but_Download.Enabled = true;
            but_NoIHaveFile.Enabled = true;
            but_Close.Enabled = true;
            if (e.Error != null || e.Cancelled)
            {
                progBarPlus1.TextFormat = "Download failed";
                MessageBox.Show(e.Error != null ? e.Error.Message : "Download cancelled.", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            progBarPlus1.TextFormat = "Completed";
            try
            {
                if (File.Exists(_downloadTemp + "\\" + _downloadFileName))
                {
                    FileInfo fi = new FileInfo(_downloadTemp + "\\" + _downloadFileName);

                    // An extension found within the text ".zip,.rar" selects extraction; any other
                    // file is copied.
                    if (".zip,.rar".Contains(fi.Extension))
                    {
                        // unZip deletes every file and subfolder already in _saveLoaction before
                        // extracting into it, using the 7z.exe found in _zipFilePath.
                        sevenZip.unZip(_zipFilePath, _downloadTemp + "\\" + _downloadFileName, _saveLoaction);
                    }
                    else
                    {
                        // The file is copied to _saveLoaction under _exactFileName, overwriting
                        // any existing file. A failure to delete the TEMP copy is ignored, so it
                        // cannot stop the steps that follow.
                        File.Copy(_downloadTemp + "\\" + _downloadFileName, _saveLoaction + "\\" + _exactFileName, true);
                        try
                        {
                            File.Delete(_downloadTemp + "\\" + _downloadFileName);
                        }
                        catch
                        {
                        }
                    }

                    // Launching needs _saveLoaction\_exactFileName to exist, so after extraction
                    // the archive must have contained a file with that name. The dialog closes
                    // only after a launch; if the file is missing it stays open with a message.
                    if (_runDownloadFile)
                    {
                        if (File.Exists(_saveLoaction + "\\" + _exactFileName))
                        {
                            System.Diagnostics.Process.Start(_saveLoaction + "\\" + _exactFileName);
                            Close();
                        }
                        else
                        {
                            MessageBox.Show("File not found in " + _saveLoaction + "\\" + _exactFileName, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                    else
                    {
                        Close();
                    }
                }
                else
                {
                    MessageBox.Show("Download file not found in " + _downloadTemp + "\\" + _downloadFileName, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                // Any copy or extraction exception is shown to the user and leaves the dialog open
                // for another try.
                MessageBox.Show(ex.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Lets the user pick an existing file instead of downloading it. The file is copied over
        /// _saveLoaction\_exactFileName and then handled like a finished non-archive download,
        /// without extraction.
        /// </summary>
        private void but_NoIHaveFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            string filter = "";
            // The filter entries are joined with semicolons, so {"a", "b"} becomes "a;b", and an
            // empty array leaves the filter empty.
            for (int i = 0; i < _ofdFilter.Length; i++)
            {
                if (filter.Length > 0)
                {
                    filter += ";";
                }
                filter += _ofdFilter[i];
            }
            ofd.InitialDirectory = _ofdInitialDirectory;
            ofd.RestoreDirectory = true;
            ofd.Title = _ofdTitle;
            ofd.DefaultExt = _ofdDefaultExt;
            ofd.Filter = filter;
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;
            ofd.Multiselect = _ofdMultiselect;

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                but_Download.Enabled = false;
                but_NoIHaveFile.Enabled = false;
                but_Close.Enabled = true;
                // When Multiselect is on, only ofd.FileName, the first selected file, is copied.
                File.Copy(ofd.FileName, _saveLoaction + "\\" + _exactFileName, true);

                if (_runDownloadFile)
                {
                    if (File.Exists(_saveLoaction + "\\" + _exactFileName))
                    {
                        System.Diagnostics.Process.Start(_saveLoaction + "\\" + _exactFileName);
                        Close();
                    }
                    else
                    {
                        MessageBox.Show("File not found in " + _saveLoaction + "\\" + _exactFileName, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        but_Download.Enabled = true;
                        but_NoIHaveFile.Enabled = true;
                        but_Close.Enabled = true;
                    }
                }
                else
                {
                    Close();
                }
            }
        }

        private void but_Close_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ProgBar.cBlendItems cBlendItems1 = new ProgBar.cBlendItems();
            ProgBar.cFocalPoints cFocalPoints1 = new ProgBar.cFocalPoints();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadFile));
            this.sc_Main = new System.Windows.Forms.SplitContainer();
            this.lbl_Message = new System.Windows.Forms.Label();
            this.progBarPlus1 = new ProgBar.ProgBarPlus();
            this.but_Close = new System.Windows.Forms.Button();
            this.but_NoIHaveFile = new System.Windows.Forms.Button();
            this.but_Download = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.sc_Main)).BeginInit();
            this.sc_Main.Panel1.SuspendLayout();
            this.sc_Main.Panel2.SuspendLayout();
            this.sc_Main.SuspendLayout();
            this.SuspendLayout();
            // 
            // sc_Main
            // 
            this.sc_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sc_Main.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.sc_Main.IsSplitterFixed = true;
            this.sc_Main.Location = new System.Drawing.Point(0, 0);
            this.sc_Main.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.sc_Main.Name = "sc_Main";
            this.sc_Main.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // sc_Main.Panel1
            // 
            this.sc_Main.Panel1.Controls.Add(this.lbl_Message);
            this.sc_Main.Panel1.Controls.Add(this.progBarPlus1);
            // 
            // sc_Main.Panel2
            // 
            this.sc_Main.Panel2.Controls.Add(this.but_Close);
            this.sc_Main.Panel2.Controls.Add(this.but_NoIHaveFile);
            this.sc_Main.Panel2.Controls.Add(this.but_Download);
            this.sc_Main.Size = new System.Drawing.Size(473, 169);
            this.sc_Main.SplitterDistance = 137;
            this.sc_Main.SplitterWidth = 1;
            this.sc_Main.TabIndex = 0;
            // 
            // lbl_Message
            // 
            this.lbl_Message.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_Message.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbl_Message.Location = new System.Drawing.Point(0, 0);
            this.lbl_Message.Name = "lbl_Message";
            this.lbl_Message.Size = new System.Drawing.Size(473, 99);
            this.lbl_Message.TabIndex = 1;
            this.lbl_Message.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // progBarPlus1
            // 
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
            this.progBarPlus1.BarStyleFill = ProgBar.ProgBarPlus.eBarStyle.SolidFill;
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
            this.progBarPlus1.Dock = System.Windows.Forms.DockStyle.Bottom;
            cFocalPoints1.CenterPoint = ((System.Drawing.PointF)(resources.GetObject("cFocalPoints1.CenterPoint")));
            cFocalPoints1.FocusScales = ((System.Drawing.PointF)(resources.GetObject("cFocalPoints1.FocusScales")));
            this.progBarPlus1.FocalPoints = cFocalPoints1;
            this.progBarPlus1.Location = new System.Drawing.Point(0, 101);
            this.progBarPlus1.Name = "progBarPlus1";
            this.progBarPlus1.ShapeTextFont = new System.Drawing.Font("Arial Black", 30F);
            this.progBarPlus1.Size = new System.Drawing.Size(473, 36);
            this.progBarPlus1.TabIndex = 0;
            this.progBarPlus1.TextFormat = "Process {1}% Done";
            this.progBarPlus1.TextShow = ProgBar.ProgBarPlus.eTextShow.FormatString;
            this.progBarPlus1.Value = 0;
            // 
            // but_Close
            // 
            this.but_Close.BackColor = System.Drawing.Color.BurlyWood;
            this.but_Close.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Close.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_Close.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_Close.Location = new System.Drawing.Point(314, 0);
            this.but_Close.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.but_Close.Name = "but_Close";
            this.but_Close.Size = new System.Drawing.Size(157, 31);
            this.but_Close.TabIndex = 2;
            this.but_Close.Text = "Close";
            this.but_Close.UseVisualStyleBackColor = false;
            this.but_Close.Click += new System.EventHandler(this.but_Close_Click);
            // 
            // but_NoIHaveFile
            // 
            this.but_NoIHaveFile.BackColor = System.Drawing.Color.BurlyWood;
            this.but_NoIHaveFile.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_NoIHaveFile.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_NoIHaveFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_NoIHaveFile.Location = new System.Drawing.Point(157, 0);
            this.but_NoIHaveFile.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.but_NoIHaveFile.Name = "but_NoIHaveFile";
            this.but_NoIHaveFile.Size = new System.Drawing.Size(157, 31);
            this.but_NoIHaveFile.TabIndex = 1;
            this.but_NoIHaveFile.Text = "I have file";
            this.but_NoIHaveFile.UseVisualStyleBackColor = false;
            this.but_NoIHaveFile.Click += new System.EventHandler(this.but_NoIHaveFile_Click);
            // 
            // but_Download
            // 
            this.but_Download.BackColor = System.Drawing.Color.BurlyWood;
            this.but_Download.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Download.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_Download.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_Download.Location = new System.Drawing.Point(0, 0);
            this.but_Download.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.but_Download.Name = "but_Download";
            this.but_Download.Size = new System.Drawing.Size(157, 31);
            this.but_Download.TabIndex = 0;
            this.but_Download.Text = "Download";
            this.but_Download.UseVisualStyleBackColor = false;
            this.but_Download.Click += new System.EventHandler(this.but_Download_Click);
            // 
            // DownloadFile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.PaleGoldenrod;
            this.ClientSize = new System.Drawing.Size(473, 169);
            this.ControlBox = false;
            this.Controls.Add(this.sc_Main);
            this.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownloadFile";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Download File";
            this.sc_Main.Panel1.ResumeLayout(false);
            this.sc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sc_Main)).EndInit();
            this.sc_Main.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private SplitContainer sc_Main;
        private Label lbl_Message;
        private ProgBar.ProgBarPlus progBarPlus1;
        private Button but_Close;
        private Button but_NoIHaveFile;
        private Button but_Download;

        private IContainer components;
    }
}
