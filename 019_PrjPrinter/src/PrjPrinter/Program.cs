using System;
using System.Data;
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
            // The designer previews, prints and exports the bills of the first active company in
            // its default financial year, as the suite's other programs pick them.
            GlobalVariables.ReadINI();
            DataTable year = new DatabaseUtil().ExecuteQuery("select top 1 cmp_id, fyd_tranyear from company_master join FinancialYear_details on fyd_CompanyID=cmp_id and fyd_isdefault=1 where cmp_activemode=1 order by cmp_id, fyd_enddate desc");
            if (year != null && year.Rows.Count > 0)
            {
                GlobalVariables.companyCode = CommonUtil.ConvertToInt(year.Rows[0]["cmp_id"].ToString());
                GlobalVariables.TranYear = year.Rows[0]["fyd_tranyear"].ToString();
            }
            Application.Run(new FrmNewPrintProfile());
        }
    }
}
