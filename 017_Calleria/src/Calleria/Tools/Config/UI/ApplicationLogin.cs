using System;
using System.Drawing;
using System.Windows.Forms;
using Calleria.Tools.Common;

namespace Calleria.Tools.Config.UI
{
    /// <summary>
    /// Sign-in with a user of the application (user_master, ApplicationCommon.ApplicationLoginPassword) before a
    /// protected setting; LoginStatus is true once the user name and password are accepted.
    /// </summary>
    public class ApplicationLogin : Form
    {
        public bool LoginStatus = false;

        TextBox txt_UserName = new TextBox();
        TextBox txt_Password = new TextBox();
        Button but_Login = new Button();
        Button but_Cancel = new Button();

        public ApplicationLogin(bool topMost)
        {
            this.Text = "Application Login";
            this.TopMost = topMost;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ClientSize = new Size(300, 120);
            Label lbl_UserName = new Label() { Text = "User Name", Location = new Point(12, 15), AutoSize = true };
            Label lbl_Password = new Label() { Text = "Password", Location = new Point(12, 45), AutoSize = true };
            txt_UserName.Location = new Point(100, 12);
            txt_UserName.Width = 185;
            txt_Password.Location = new Point(100, 42);
            txt_Password.Width = 185;
            txt_Password.UseSystemPasswordChar = true;
            but_Login.Text = "Login";
            but_Login.Location = new Point(129, 80);
            but_Login.Click += new EventHandler(but_Login_Click);
            but_Cancel.Text = "Cancel";
            but_Cancel.Location = new Point(210, 80);
            but_Cancel.DialogResult = DialogResult.Cancel;
            this.Controls.AddRange(new Control[] { lbl_UserName, lbl_Password, txt_UserName, txt_Password, but_Login, but_Cancel });
            this.AcceptButton = but_Login;
            this.CancelButton = but_Cancel;
        }

        void but_Login_Click(object sender, EventArgs e)
        {
            try
            {
                ApplicationCommon.ApplicationLoginPassword(txt_UserName.Text, txt_Password.Text);
                LoginStatus = true;
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
