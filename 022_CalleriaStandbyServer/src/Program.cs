using System;
using System.Windows.Forms;

namespace Calleria.StandbyServer
{
    static class Program
    {
        /// <summary>
        /// Argument: "true" opens the view mode; none (or "false") the general mode.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new StandbyServer(args.Length > 0 && args[0].Trim().ToLower().Equals("true")));
        }
    }
}
