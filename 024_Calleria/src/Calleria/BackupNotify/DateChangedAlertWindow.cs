using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Calleria.BackupNotify
{
    /// <summary>
    /// Day-end alert for an application instance (process id) still open on an earlier business date
    /// (configuration DayEndAppRestart): the user restarts it so it works on the server's new date.
    /// </summary>
    public class DateChangedAlertWindow : Form
    {
        private int _processId;

        public DateChangedAlertWindow(int processId)
        {
            _processId = processId;
            this.Text = aboutCalleria.messageBoxCompanyName;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.TopMost = true;
            this.ClientSize = new Size(420, 150);
            Label lbl_Message = new Label() { Text = "The date has changed. Please restart the application to continue with today's date.", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, ForeColor = Color.DarkRed };
            Button but_Restart = new Button() { Text = "Restart", Dock = DockStyle.Bottom };
            but_Restart.Click += new EventHandler(but_Restart_Click);
            this.Controls.Add(lbl_Message);
            this.Controls.Add(but_Restart);
        }

        void but_Restart_Click(object sender, EventArgs e)
        {
            try
            {
                Process process = Process.GetProcessById(_processId);
                string fileName = process.MainModule.FileName;
                process.Kill();
                process.WaitForExit(10000);
                Process.Start(fileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.Close();
        }
    }
}
