using System;
using Backend.Tests.SqlServer;
using GarreDor.Common;
using Xunit;

namespace Backend.Tests.Printer
{
    /// <summary>
    /// A SQL Server stand-in of the printer tests' own (stubs/SqlServer on a free port, fresh data
    /// folder, schema from db/), with a sales bill to print; GlobalVariables points the code at it.
    /// </summary>
    public sealed class PrinterDatabase : IDisposable
    {
        private readonly StandInServer server = new StandInServer();
        public const int CompanyCode = 1;
        public const string TranYear = "2024";
        public const long Seqno = 501;

        public PrinterDatabase()
        {
            GlobalVariables.ConnectionString = server.ConnectionString();
            GlobalVariables.companyCode = CompanyCode;
            GlobalVariables.TranYear = TranYear;

            DatabaseUtil db = new DatabaseUtil();
            db.ExecuteStatement("insert into sales_header (sh_seqno, sh_companyid, sh_tranyear, sh_billserial, sh_billno, sh_billdate, sh_billmode, sh_custcode, sh_custname, sh_grossamount, sh_billamount) values (" + Seqno + ", 1, '2024', 'A', 77, '2024-05-02', 0, 5, 'Ravi Stores', 250, 250)");
            db.ExecuteStatement("insert into sales_detail (sd_seqno, sd_companyid, sd_tranyear, sd_sno, sd_product_code, sd_product_name, sd_qty, sd_rate, sd_amount) values (" + Seqno + ", 1, '2024', 1, 11, 'Paracetamol 500', 10, 15, 150)");
            db.ExecuteStatement("insert into sales_detail (sd_seqno, sd_companyid, sd_tranyear, sd_sno, sd_product_code, sd_product_name, sd_qty, sd_rate, sd_amount) values (" + Seqno + ", 1, '2024', 2, 12, 'Cough Syrup', 2, 50, 100)");
        }

        /// <summary>A laser profile for sales bills (A5-like page) with a header field, a label and two detail fields.</summary>
        public int CreateSalesProfile(string name, int printerType = 0, string printer = "PDF", int isDefault = 0)
        {
            ClsPrintsave save = new ClsPrintsave();
            save.ClearData();
            save.StrPPH_ProfileName = name;
            save.StrPPH_ProfileFor = "S";
            save.DblPPH_PaperHeight = 148;
            save.DblPPH_PaperWidth = 148;
            save.DblPPH_PaperHeader = 40;
            save.DblPPH_PageHeader = 10;
            save.DblPPH_PageDetail = 68;
            save.DblPPH_PageFooter = 10;
            save.DblPPH_PaperFooter = 20;
            save.IntPPH_NoOfCopy = 1;
            save.IntPPH_PrinterType = printerType;
            save.IntPPH_Default = isDefault;
            save.StrPPH_PrinterName = printer;
            save.SavePrintHeaderData();
            AddItem(save, "Field", "FBillno", "", 1, 20, 20);
            AddItem(save, "Label", "Text0", "INVOICE", 1, 250, 20);
            AddItem(save, "Field", "CustName", "", 1, 20, 60);
            AddItem(save, "Field", "Prod_Name", "", 2, 20, 200);
            AddItem(save, "Field", "Amount", "", 2, 350, 200);
            return save.IntPPH_ProfileID;
        }

        private static void AddItem(ClsPrintsave save, string type, string field, string text, int section, float x, float y)
        {
            save.IntPPD_ProfileID = save.IntPPH_ProfileID;
            save.IntPPD_FieldIndex = 0;
            save.StrPPD_FieldType = type;
            save.StrPPD_FieldName = field;
            save.StrPPD_FieldValue = text;
            save.StrPPD_FieldAlaingMent = "";
            save.IntPPD_Section = section;
            save.DblPPD_Xpos = x;
            save.DblPPD_YPos = y;
            save.StrPPD_FontName = "Arial";
            save.DblPPD_FontSize = 10;
            save.StrPPD_SkipPrint = "0";
            save.IntPPD_textlengh = 20;
            save.IntPPD_Textalign = 1;
            save.strPPD_Colorcode = System.Drawing.Color.Black.ToArgb().ToString();
            save.PPD_ImageData = null;
            save.SavePrintDetailsData();
        }

        public void Dispose()
        {
            GlobalVariables.ConnectionString = "";
            server.Dispose();
        }
    }

    [CollectionDefinition("Printer database")]
    public class PrinterDatabaseCollection : ICollectionFixture<PrinterDatabase>
    {
    }
}
