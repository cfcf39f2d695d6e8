using System;
using System.Windows.Forms;
using Calleria.Tally;
using GarreDor.Common;

namespace TallyExample
{
    /// <summary>
    /// The host's part: no arguments opens the Tally server and company mapping screen (TallyCompany);
    /// "companyCode companyName" opens the export screen of that company (TallyDataTransfer).
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // under Mono, OdbcConnection.GetSchema (the company open in Tally) needs this
            TallyOdbc.OdbcMetaData.Register();
            GlobalVariables.ReadINI();
            // the host opened the Tally screens only for a licence with the Tally add-on
            if (!TallyCommon.licenseCheck())
            {
                return;
            }
            if (args.Length >= 2)
            {
                Application.Run(new TallyDataTransfer(int.Parse(args[0]), args[1]));
            }
            else
            {
                Application.Run(new TallyCompany());
            }
        }
    }
}
