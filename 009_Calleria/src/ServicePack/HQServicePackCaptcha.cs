using System;
using System.Drawing;
using System.Windows.Forms;

namespace Calleria.ServicePack
{
    /// <summary>
    /// Confirms that an HQ client really runs the service pack's SQL scripts: the user types the code shown;
    /// ApplyTheScript when it matches.
    /// </summary>
    public class HQServicePackCaptcha : Form
    {
        public bool ApplyTheScript = false;

        string captcha = new Random().Next(100000, 999999).ToString();
        TextBox txt_Captcha = new TextBox() { Dock = DockStyle.Top };

        public HQServicePackCaptcha()
        {
            this.Text = "HQ Client SQL Script";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ClientSize = new Size(320, 130);
            Label lbl_Captcha = new Label() { Text = "Type the code " + captcha + " to apply the SQL script.", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            Panel pnl_Buttons = new Panel() { Dock = DockStyle.Bottom, Height = 32 };
            Button but_Apply = new Button() { Text = "Apply", Dock = DockStyle.Right };
            Button but_Cancel = new Button() { Text = "Cancel", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            pnl_Buttons.Controls.Add(but_Apply);
            pnl_Buttons.Controls.Add(but_Cancel);
            this.Controls.Add(lbl_Captcha);
            this.Controls.Add(txt_Captcha);
            this.Controls.Add(pnl_Buttons);
            this.AcceptButton = but_Apply;
            this.CancelButton = but_Cancel;
            but_Apply.Click += but_Apply_Click;
        }

        private void but_Apply_Click(object sender, EventArgs e)
        {
            if (!txt_Captcha.Text.Trim().Equals(captcha))
            {
                MessageBox.Show("Invalid code.", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            ApplyTheScript = true;
            this.Close();
        }
    }
}
