using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace Calleria.ServicePack
{
    /// <summary>
    /// The list of files a service pack downloads from URLs: FileName, URL, SaveAs (full path), BackupLocation
    /// (folder the file being replaced is copied to) and Downloaded ("No"/"Yes").
    /// </summary>
    public class DownloadURLDatatable
    {
        public DataTable Create()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("FileName", typeof(string));
            dt.Columns.Add("URL", typeof(string));
            dt.Columns.Add("SaveAs", typeof(string));
            dt.Columns.Add("BackupLocation", typeof(string));
            dt.Columns.Add("Downloaded", typeof(string));
            return dt;
        }
    }

    /// <summary>
    /// Downloads the files of a DownloadURLDatatable when shown: the file being replaced is copied to its backup
    /// folder first, each row's Downloaded becomes "Yes" when saved. Closes by itself when every file is
    /// downloaded; otherwise the list stays open with the errors.
    /// </summary>
    public class WebFileDownload : Form
    {
        DataTable _downloadURLCollection;
        DataGridView dgv_Files = new DataGridView() { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };

        public WebFileDownload(DataTable downloadURLCollection)
        {
            _downloadURLCollection = downloadURLCollection;
            if (!_downloadURLCollection.Columns.Contains("Error"))
            {
                _downloadURLCollection.Columns.Add("Error", typeof(string));
            }
            this.Text = "File Download";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(600, 250);
            dgv_Files.DataSource = _downloadURLCollection;
            Button but_Close = new Button() { Text = "&Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            this.Controls.Add(dgv_Files);
            this.Controls.Add(but_Close);
            this.CancelButton = but_Close;
            this.Shown += WebFileDownload_Shown;
        }

        private void WebFileDownload_Shown(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            bool allDownloaded = true;
            foreach (DataRow dr in _downloadURLCollection.Rows)
            {
                try
                {
                    string saveAs = dr["SaveAs"].ToString();
                    if (File.Exists(saveAs))
                    {
                        Directory.CreateDirectory(dr["BackupLocation"].ToString());
                        File.Copy(saveAs, Path.Combine(dr["BackupLocation"].ToString(), Path.GetFileName(saveAs)), true);
                    }
                    else if (!Directory.Exists(Path.GetDirectoryName(saveAs)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(saveAs));
                    }
                    using (WebClient client = new WebClient())
                    {
                        client.DownloadFile(dr["URL"].ToString(), saveAs);
                    }
                    dr["FileName"] = Path.GetFileName(saveAs);
                    dr["Downloaded"] = "Yes";
                }
                catch (Exception ex)
                {
                    dr["Error"] = ex.Message;
                    allDownloaded = false;
                }
                dgv_Files.Refresh();
            }
            this.Cursor = Cursors.Default;
            if (allDownloaded)
            {
                this.Close();
            }
        }
    }
}
