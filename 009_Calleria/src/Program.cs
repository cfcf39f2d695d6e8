using System;
using System.Windows.Forms;

namespace Calleria.ServicePack
{
    static class Program
    {
        /// <summary>
        /// Arguments: the run type (innosp, autosp, hotsp, silentsp, downloadsp, mserversp, hqsp, mverticalsp;
        /// none = innosp), then "true"/"false" (downloadsp: the last downloaded pack, which uploads the auto patch)
        /// or the sub-application run type, then the sub-application install path.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            ServicePack.runType runType = ServicePack.runType.innosp;
            if (args.Length > 0 && !Enum.TryParse(args[0], true, out runType))
            {
                MessageBox.Show("Invalid Argument Value", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            ServicePack.runType runTypeSubApp;
            if (args.Length < 2 || !Enum.TryParse(args[1], true, out runTypeSubApp))
            {
                runTypeSubApp = runType;
            }
            Application.Run(new ServicePack(runType, runTypeSubApp, args.Length > 1 && args[1].Equals("true"), args.Length > 2 ? args[2] : ""));
        }
    }
}
