// Stand-in for Calleria.ProcessWindow.exe, the "please wait" window the tools start from <install>\Bin through
// DORREZOExtendedMessage.ShowWindow(message) (not in the tree): it shows the message given as its argument until
// the tool ends it by its process id (systemAPI.KillTaskFileProcessByID).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Calleria.ProcessWindow
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Form form = new Form()
            {
                Text = "Please wait",
                StartPosition = FormStartPosition.CenterScreen,
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                ControlBox = false,
                TopMost = true,
                ClientSize = new Size(400, 80)
            };
            form.Controls.Add(new Label() { Text = string.Join(" ", args), Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            Application.Run(form);
        }
    }
}
