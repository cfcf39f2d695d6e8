using System;
using System.Windows.Forms;
using GarreDor.Common;

namespace PrjPrinter
{
    static class Program
    {
        /// <summary>
        /// Start of PrjPrinter.exe. Without arguments it opens the print profile designer. 013's
        /// ProfilePrint starts it hidden with its list of arguments joined by spaces and waits for it:
        /// PrintFor SeqNo [CompanyCode] [TranYear] prints that document with its default profile.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            PdfFontResolver.Register();
            if (args.Length >= 2)
            {
                GlobalVariables.ReadINI();
                if (args.Length >= 3)
                {
                    GlobalVariables.companyCode = CommonUtil.ConvertToInt(args[2]);
                }
                string tranyear = args.Length >= 4 ? args[3] : "";
                BillPrinter.Instance().Print(args[0], CommonUtil.ConvertToInt(args[1]), true, tranyear);
                return;
            }
            Application.Run(new FrmNewPrintProfile());
        }
    }
}
