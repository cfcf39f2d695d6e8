using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Calleria.Tools.Config.UI
{
    /// <summary>
    /// The client systems that still use the database (SQLDB.accessedInClientSystem) and what to do about them,
    /// shown before a maintenance step (service pack, standby backup/restore) stops.
    /// </summary>
    public class DBAccessClientList : Form
    {
        public DBAccessClientList(DataTable clientList, string message)
        {
            this.Text = aboutCalleria.messageBoxCompanyName;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ClientSize = new Size(500, 300);
            DataGridView dgv_ClientList = new DataGridView()
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                DataSource = clientList
            };
            Label lbl_Message = new Label() { Text = message, Dock = DockStyle.Bottom, Height = 50, ForeColor = Color.DarkRed, TextAlign = ContentAlignment.MiddleLeft };
            Button but_Close = new Button() { Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            this.Controls.Add(dgv_ClientList);
            this.Controls.Add(lbl_Message);
            this.Controls.Add(but_Close);
            this.AcceptButton = but_Close;
            this.CancelButton = but_Close;
        }
    }
}
