using System;
using System.Windows.Forms;

namespace Calleria.QueryExecuter
{
    static class Program
    {
        /// <summary>
        /// Arguments: server userid password (connects at once); none opens the form to connect by hand.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (args.Length >= 3)
            {
                Application.Run(new sqlEditer(true, args[0], args[1], args[2]));
            }
            else
            {
                Application.Run(new sqlEditer(false, "", "", ""));
            }
        }
    }
}
