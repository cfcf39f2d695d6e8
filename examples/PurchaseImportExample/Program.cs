using System;
using System.Windows.Forms;
using GarreDor.Common;
using PrjPurchaseImport;

namespace PurchaseImportExample
{
    /// <summary>
    /// The host's part: the logged-in company and role (1), then "brs" opens the bank statement mapping,
    /// "order" the order import mapping, and no argument the purchase import (FrmPurImpt).
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            GlobalVariables.ReadINI();
            GlobalVariables.companyCode = 1;
            GlobalVariables.roleId = 1;
            if (args.Length > 0 && args[0] == "brs")
            {
                ClsBRSMapping.Instance().BRSMapping();
            }
            else if (args.Length > 0 && args[0] == "order")
            {
                ClsOrderMap.Instance().OrderMapping();
            }
            else
            {
                Application.Run(new FrmPurImpt());
            }
        }
    }
}
