using System;
using System.Windows.Forms;

namespace Calleria.ArchiveDatabase
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new ArchiveDatabase());
        }
    }
}
