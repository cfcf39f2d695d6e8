using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using GarreDor.Common;
using PrjPrinter;
using Xunit;
using ZXing;

namespace Backend.Tests.Printer
{
    [Collection("Printer database")]
    public class PrinterTests
    {
        private readonly PrinterDatabase db;

        public PrinterTests(PrinterDatabase db)
        {
            this.db = db;
        }

        private static string Decode(Image image)
        {
            BarcodeReader reader = new BarcodeReader();
            Result result = reader.Decode((Bitmap)image);
            return result == null ? null : result.Text;
        }

        /// <summary>The designer's QR sample (Options QRxdimension path): the picture decodes to the text.</summary>
        [Fact]
        public void GenerateQRCodeDrawsAReadableQRCode()
        {
            Image image = PrjPrinter.Barcode.GenerateQRCode("33x33", 0.5f, "IRN-0001-2024", "QR", 0m);

            Assert.Equal(33 + 2, image.Width / Math.Max(1, (int)Math.Round(0.5 * 96 / 25.4)));
            Assert.Equal("IRN-0001-2024", Decode(image));
        }

        /// <summary>A bar field (BarCodeMode CODE128C) of the bill number draws a readable linear code.</summary>
        [Fact]
        public void GenerateQRCodeDrawsALinearCodeForBarFields()
        {
            Image image = PrjPrinter.Barcode.GenerateQRCode("", 0.33f, "12345678", "CODE128C", 12m);

            Assert.True(image.Height > image.Width / 10);
            Assert.Equal("12345678", Decode(image));
        }

        /// <summary>FrmNewPrintProfile.Savepdf of a sales bill writes a PDF that holds the bill's text.</summary>
        [Fact]
        public void SavepdfWritesTheBillAsPdf()
        {
            int profile = db.CreateSalesProfile("Bill PDF");
            string folder = Path.Combine(Path.GetTempPath(), "printer-pdf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);

            string file;
            using (FrmNewPrintProfile form = new FrmNewPrintProfile())
            {
                file = form.Savepdf(profile, (int)PrinterDatabase.Seqno, "S", PrinterDatabase.CompanyCode, PrinterDatabase.TranYear, false, "", "", folder);
            }

            byte[] pdf = File.ReadAllBytes(file.Replace('\\', '/'));
            Directory.Delete(folder, true);
            Assert.StartsWith("A77_501_", Path.GetFileName(file.Replace('\\', '/')));
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(pdf, 0, 4));
        }

        /// <summary>
        /// A profile exported by the designer (export to a folder) and imported again from that XML
        /// file comes back as a new profile with the same header and items.
        /// </summary>
        [Fact]
        public void ExportedProfileImportsAsANewProfile()
        {
            int profile = db.CreateSalesProfile("Bill Export");
            string folder = Path.Combine(Path.GetTempPath(), "printer-export-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            using (FrmNewPrintProfile form = new FrmNewPrintProfile())
            {
                MethodInfo export = typeof(FrmNewPrintProfile).GetMethod("exportprofile", BindingFlags.NonPublic | BindingFlags.Instance);
                export.Invoke(form, new object[] { profile, folder, "export" });
            }

            DataSet xml = new DataSet();
            xml.ReadXml(Path.Combine(folder, "export.xml"));
            Directory.Delete(folder, true);
            ClsPrintsave save = new ClsPrintsave();
            save.ProfileImport(xml.Tables[0], xml.Tables[1]);

            Assert.NotEqual(profile, save.IntPPH_ProfileID);
            DatabaseUtil util = new DatabaseUtil();
            Assert.Equal("Bill Export", util.GetValue("select PPH_ProfileName from PrePrint_Header where PPH_ProfileID=" + save.IntPPH_ProfileID).ToString());
            string items = "select PPD_FieldType + ':' + PPD_FieldName + ':' + isnull(PPD_FieldText,'') + ':' + cast(PPD_Section as varchar(5)) + ':' + cast(cast(PPD_Xpos as int) as varchar(10)) k from PrePrint_Details where PPD_ProfileID=";
            DataTable before = util.ExecuteQuery(items + profile + " order by k");
            DataTable after = util.ExecuteQuery(items + save.IntPPH_ProfileID + " order by k");
            Assert.Equal(5, after.Rows.Count);
            for (int i = 0; i < before.Rows.Count; i++)
            {
                Assert.Equal(before.Rows[i][0], after.Rows[i][0]);
            }
        }
    

        /// <summary>
        /// A sales bill printed automatically (BillPrinter.SalesBillAutoPrint, through FrmPrint) with
        /// the default profile, a raw dot-matrix one: the bill is laid out as text lines (header
        /// fields at their columns, then the item lines), sent raw to the printer (the CUPS queue
        /// DotMatrix, a file device) and marked printed.
        /// </summary>
        [Fact]
        public void SalesBillAutoPrintSendsDotMatrixTextToThePrinter()
        {
            db.CreateSalesProfile("Bill Draft", 1, "DotMatrix", 1);
            string device = DotMatrixDevice();
            if (File.Exists(device))
            {
                File.Delete(device);
            }

            bool printed = BillPrinter.Instance().SalesBillAutoPrint((int)PrinterDatabase.Seqno, PrinterDatabase.CompanyCode, PrinterDatabase.TranYear);

            Assert.True(printed);
            for (int i = 0; i < 100 && !File.Exists(device); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            string[] lines = File.ReadAllText(device).Split('\n');
            string billLine = Array.Find(lines, l => l.Contains("A77"));
            Assert.NotNull(billLine);
            Assert.Contains("INVOICE", billLine);
            Assert.Contains(lines, l => l.Contains("Paracetamol 500") && l.Contains("150"));
            Assert.Equal("1", new DatabaseUtil().GetValue("select sh_isprinted from sales_header where sh_seqno=" + PrinterDatabase.Seqno).ToString());
        }

        /// <summary>The file the CUPS queue DotMatrix writes to (device dotfile:/path, .ci/printers.sh).</summary>
        private static string DotMatrixDevice()
        {
            System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo("lpstat", "-v DotMatrix");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (System.Diagnostics.Process p = System.Diagnostics.Process.Start(info))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                string uri = output.Trim();
                return "/" + uri.Substring(uri.LastIndexOf(':') + 1).TrimStart('/');
            }
        }

        /// <summary>
        /// The designer's New then Save: the profile header is stored, the printer is kept for this
        /// machine, and the design page is sized from the paper (mm at 96 dpi).
        /// </summary>
        [Fact]
        public void DesignerSavesANewProfileAndSizesThePage()
        {
            using (FrmNewPrintProfile form = new FrmNewPrintProfile())
            {
                form.Show();
                Invoke(form, "TSBNewProfile_Click");
                Field<TextBox>(form, "TxtprofileName").Text = "Designer Bill";
                Field<TextBox>(form, "txtpaperHeight").Text = "148";
                Field<TextBox>(form, "txtpaperwidth").Text = "105";
                Field<TextBox>(form, "txtpaperHeader").Text = "40";
                Field<TextBox>(form, "txtpageheader").Text = "10";
                Field<TextBox>(form, "txtpagedetails").Text = "68";
                Field<TextBox>(form, "txtpagefooter").Text = "10";
                Field<TextBox>(form, "txtpaperfooter").Text = "20";
                Field<ComboBox>(form, "PrinterName").SelectedValue = "PDF";
                Invoke(form, "Cmdsave_Click");

                int id = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("select PPH_ProfileID from PrePrint_Header where PPH_ProfileName='Designer Bill'", "0").ToString());
                Assert.NotEqual(0, id);
                Assert.Equal("PDF", new DatabaseUtil().GetValue("select PPS_printerName from PrePrint_systemdt where PPS_ProfileID=" + id).ToString());
                PictureBox page = Field<PictureBox>(form, "PicMain");
                Assert.True(page.Visible);
                Assert.InRange(page.Width, 395, 400);
                Assert.InRange(page.Height, 557, 562);
            }
        }

        private static T Field<T>(object form, string name)
        {
            return (T)typeof(FrmNewPrintProfile).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Invoke(object form, string handler)
        {
            typeof(FrmNewPrintProfile).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }
    }
}
