using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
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

        /// <summary>
        /// FrmNewPrintProfile.Savepdf of a sales bill writes a PDF that holds the bill's text; the boxes of
        /// the paper header, a QR code (QRText) and a plain red one without a picture, stand on the first
        /// page of the two (two item lines a page) only.
        /// </summary>
        [Fact]
        public void SavepdfWritesTheBillAsPdf()
        {
            int profile = db.CreateSalesProfile("Bill PDF");
            new DatabaseUtil().ExecuteStatement("insert into sales_detail (sd_seqno, sd_companyid, sd_tranyear, sd_sno, sd_product_code, sd_product_name, sd_qty, sd_rate, sd_amount) values (" + PrinterDatabase.Seqno + ", 1, '2024', 3, 13, 'Bandage', 1, 20, 20)");
            new DatabaseUtil().ExecuteStatement("update PrePrint_Header set PPH_PaperModel=1, PPH_NoOfRows=2 where PPH_ProfileID=" + profile + "; insert into PrePrint_Details (PPD_ProfileID, PPD_FieldName, PPD_FieldType, PPD_FieldAlaingMent, PPD_Xpos, PPD_YPos, PPD_Section, PPD_FontName, PPD_textlengh, PPD_width) values (" + profile + ", 'QRText', 'Box', '21x21', 300, 20, 1, 'Arial', 50, 50)");
            new DatabaseUtil().ExecuteStatement("insert into PrePrint_Details (PPD_ProfileID, PPD_FieldName, PPD_FieldType, PPD_FieldAlaingMent, PPD_Xpos, PPD_YPos, PPD_Section, PPD_FontName, PPD_textlengh, PPD_width, PPD_ColorCode) values (" + profile + ", '', 'Box', '', 20, 100, 1, 'Arial', 30, 100, '" + Color.Red.ToArgb() + "')");
            string folder = Path.Combine(Path.GetTempPath(), "printer-pdf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);

            string file;
            using (FrmNewPrintProfile form = new FrmNewPrintProfile())
            {
                file = form.Savepdf(profile, (int)PrinterDatabase.Seqno, "S", PrinterDatabase.CompanyCode, PrinterDatabase.TranYear, false, "", "", folder);
            }

            byte[] pdf = File.ReadAllBytes(file.Replace('\\', '/'));
            Bitmap[] pages = RenderedPages(file.Replace('\\', '/'));
            Directory.Delete(folder, true);
            new DatabaseUtil().ExecuteStatement("delete from sales_detail where sd_sno=3 and sd_seqno=" + PrinterDatabase.Seqno);
            Assert.StartsWith("A77_501_", Path.GetFileName(file.Replace('\\', '/')));
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(pdf, 0, 4));
            Assert.Equal(new[] { "A77", null }, pages.Select(Decode).ToArray());
            Assert.Equal(Color.Red.ToArgb(), pages[0].GetPixel(140, 230).ToArgb());
        }

        /// <summary>A bill numbered with a slash (serial "A/"): FrmNewPrintProfile.Savepdf writes the PDF in the given folder, the slash made a dash.</summary>
        [Fact]
        public void SavepdfOfABillNumberWithASlashWritesItInTheFolder()
        {
            int profile = db.CreateSalesProfile("Bill Slash");
            new DatabaseUtil().ExecuteStatement("update sales_header set sh_billserial='A/' where sh_seqno=" + PrinterDatabase.Seqno);
            string folder = Path.Combine(Path.GetTempPath(), "printer-slash-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file;
            try
            {
                using (FrmNewPrintProfile form = new FrmNewPrintProfile())
                {
                    file = form.Savepdf(profile, (int)PrinterDatabase.Seqno, "S", PrinterDatabase.CompanyCode, PrinterDatabase.TranYear, false, "", "", folder).Replace('\\', '/');
                }
                Assert.Equal(folder, Path.GetDirectoryName(file));
                Assert.StartsWith("A-77_501_", Path.GetFileName(file));
                Assert.True(File.Exists(file));
            }
            finally
            {
                new DatabaseUtil().ExecuteStatement("update sales_header set sh_billserial='A' where sh_seqno=" + PrinterDatabase.Seqno);
                Directory.Delete(folder, true);
            }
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

        /// <summary>A pack slip printed automatically (SalesBillAutoPrint with IsPackslip): its bills (getPackSlipBillNo) are printed.</summary>
        [Fact]
        public void SalesBillAutoPrintOfAPackSlipPrintsItsBills()
        {
            db.CreateSalesProfile("Bill Pack Slip", 1, "DotMatrix", 1);
            new DatabaseUtil().ExecuteStatement("delete from packslip_detail; insert into packslip_detail (psd_packslipno, psd_companyid, psd_tranyear, psd_seqno) values (9, 1, '2024', " + PrinterDatabase.Seqno + ")");
            string device = DotMatrixDevice();
            if (File.Exists(device))
            {
                File.Delete(device);
            }

            bool printed = BillPrinter.Instance().SalesBillAutoPrint(9, PrinterDatabase.CompanyCode, PrinterDatabase.TranYear, true);

            Assert.True(printed);
            for (int i = 0; i < 100 && !File.Exists(device); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            Assert.Contains("A77", File.ReadAllText(device));
        }

        /// <summary>
        /// A bill printed as the desktop program has it done (013's ProfilePrint: PrintFor, SeqNo, company and year for
        /// &lt;install&gt;\Bin\PrjPrinter.exe): the real program, with its settings beside it (no InstallPath in this
        /// registry), prints it with the default profile, a dot-matrix one.
        /// </summary>
        [Fact]
        public void ProfilePrintPrintsTheBillThroughThePrinterProgram()
        {
            db.CreateSalesProfile("Bill Profile Print", 1, "DotMatrix", 1);
            string install = Path.Combine(Path.GetTempPath(), "printer-install-" + Guid.NewGuid().ToString("N")), bin = Path.Combine(install, "Bin");
            Directory.CreateDirectory(bin);
            foreach (string file in System.Linq.Enumerable.Concat(Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"), Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "PrjPrinter.exe*")))
            {
                File.Copy(file, Path.Combine(bin, Path.GetFileName(file)));
            }
            System.Data.SqlClient.SqlConnectionStringBuilder connection = new System.Data.SqlClient.SqlConnectionStringBuilder(GlobalVariables.ConnectionString);
            File.WriteAllText(Path.Combine(bin, "Config.ini"), "[Config]\nServerName=" + connection.DataSource + "\nIsServer=1\nInstance=\nSqlPort=\nSqlDatabaseName=" + connection.InitialCatalog
                + "\nSqlUserId=" + GarreDor.Utilities.CryptoGraphy.EncryptText("sa") + "\nSqlPassword=" + GarreDor.Utilities.CryptoGraphy.EncryptText("sa") + "\n");
            string device = DotMatrixDevice();
            if (File.Exists(device))
            {
                File.Delete(device);
            }
            string primary = GlobalVariables.PrimaryInstallationPath;
            try
            {
                // the install folder, as the desktop program's ReadINI finds it in the registry
                GlobalVariables.PrimaryInstallationPath = install;
                new ProfilePrint(new System.Collections.Generic.List<string> { "S", PrinterDatabase.Seqno.ToString(), PrinterDatabase.CompanyCode.ToString(), PrinterDatabase.TranYear });

                for (int i = 0; i < 1200 && !(File.Exists(device) && File.ReadAllText(device).Contains("A77")); i++)
                {
                    System.Threading.Thread.Sleep(100);
                }
                Assert.True(File.Exists(device));
                Assert.Contains("Paracetamol 500", File.ReadAllText(device));
            }
            finally
            {
                GlobalVariables.PrimaryInstallationPath = primary;
                try { Directory.Delete(install, true); } catch (IOException) { }
            }
        }

        /// <summary>
        /// The print dialog's mail (FrmPrint.Sendmailbillcopy): the bill goes as PDF over the company's SMTP server
        /// (stubs/Smtp) to the address given, and the bill is marked mailed (UpdateSalesOtherHeader).
        /// </summary>
        [Fact]
        public void SendmailbillcopyMailsThePdfAndMarksTheBillMailed()
        {
            int profile = db.CreateSalesProfile("Bill Mail");
            string folder = Path.Combine(Path.GetTempPath(), "printer-mail-" + Guid.NewGuid().ToString("N"));
            int port = Backend.Tests.SqlServer.StandInServer.FreePort();
            System.Diagnostics.Process smtp = Backend.Tests.SqlServer.StandInServer.Start("dotnet", "\"" + Backend.Tests.SqlServer.StandInServer.BuildStub("Smtp", "printer-tests", "SmtpStandIn.dll") + "\" --port " + port + " --folder \"" + folder + "\"", "listening");
            try
            {
                new DatabaseUtil().ExecuteStatement("delete from configuration where conf_name like 'SMTP%'; insert into configuration (conf_name, Conf_value) values ('SMTPServer', '127.0.0.1'); " +
                    "insert into configuration (conf_name, Conf_value) values ('SMTPPort', '" + port + "'); insert into configuration (conf_name, Conf_value) values ('SMTPMailId', 'bills@example.com'); " +
                    "insert into configuration (conf_name, Conf_value) values ('SMTPPassword', 'secret')");
                bool sent;
                using (FrmPrint form = new FrmPrint("S", (int)PrinterDatabase.Seqno, null, null, null, "", "", false, PrinterDatabase.TranYear, profile))
                {
                    sent = form.Sendmailbillcopy((int)PrinterDatabase.Seqno, PrinterDatabase.CompanyCode, PrinterDatabase.TranYear, true, false, "ravi@example.com", profile);
                }

                Assert.True(sent);
                Assert.Contains("x-receiver: ravi@example.com", File.ReadAllText(Directory.GetFiles(folder, "*.eml")[0]));
                Assert.Equal("1", new DatabaseUtil().GetValue("select sho_mailsent from sales_other_header where sho_seqno=" + PrinterDatabase.Seqno).ToString());
            }
            finally
            {
                smtp.Kill();
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Prints the bill with the profile (FrmNewPrintProfile.DisplayInvoice) raw to the queue DotMatrix, runs
        /// restoreSql (when given) after it, and returns the lines the queue wrote.
        /// </summary>
        private static string[] DotMatrixInvoiceLines(int profile, string restoreSql)
        {
            string device = DotMatrixDevice();
            if (File.Exists(device))
            {
                File.Delete(device);
            }
            try
            {
                using (FrmNewPrintProfile form = new FrmNewPrintProfile())
                {
                    form.DisplayInvoice(profile, (int)PrinterDatabase.Seqno, "S", PrinterDatabase.CompanyCode, PrinterDatabase.TranYear, 1, "", "", true, "DotMatrix");
                }
            }
            finally
            {
                if (restoreSql != null)
                {
                    new DatabaseUtil().ExecuteStatement(restoreSql);
                }
            }
            for (int i = 0; i < 100 && !File.Exists(device); i++)
            {
                Thread.Sleep(100);
            }
            return File.ReadAllText(device).Split('\n');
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

        /// <summary>
        /// The designer as PrjPrinter.exe starts it (no arguments): the Bill No box takes a number, the
        /// fields of an opened profile show their captions, and the side panel still scrolls to Save after
        /// it has been scrolled, hidden and shown again (New twice).
        /// </summary>
        [Fact]
        public void DesignerControlsAreUsableAtTheSizeItOpens()
        {
            int profile = db.CreateSalesProfile("Designer Layout");
            WithDesigner(form =>
            {
                Ui(form, () => Assert.InRange(Field<ToolStripTextBox>(form, "TSTSeqno").Width, 50, 200));
                OpenProfile(form, profile);
                Ui(form, () =>
                {
                    foreach (Label item in Field<PictureBox>(form, "PicMain").Controls.OfType<Label>())
                    {
                        Assert.True(item.ClientSize.Height >= item.Font.Height, item.Text + " has no room for its caption");
                    }
                });
                Button save = Field<Button>(form, "Cmdsave");
                Ui(form, () => Invoke(form, "TSBNewProfile_Click"));
                Ui(form, () => ScrollToEnd(save));
                Ui(form, () => Invoke(form, "TSBNewProfile_Click"));
                Ui(form, () => ScrollToEnd(save));
                Ui(form, () =>
                {
                    Panel side = Field<Panel>(form, "PanHeaderDetails");
                    Assert.True(side.RectangleToScreen(side.ClientRectangle).Contains(save.RectangleToScreen(save.ClientRectangle)));
                });
            });
        }

        /// <summary>
        /// From the designer's start a bill number is previewed, then printed to the CUPS queue "PDF"
        /// (the preview leaves the print going to the printer), then exported as PDF and opened.
        /// </summary>
        [Fact]
        public void DesignerPreviewsPrintsAndExportsABill()
        {
            DatabaseUtil util = new DatabaseUtil();
            util.ExecuteStatement("delete from company_master; insert into company_master (cmp_id, cmp_name, cmp_activemode) values (1, 'Main Store', 1)");
            util.ExecuteStatement("delete from financialyear_details; insert into financialyear_details (fyd_companyid, fyd_tranyear, fyd_startdate, fyd_enddate, fyd_isdefault) values (1, '2024', '2024-04-01', '2025-03-31', 1)");
            int profile = db.CreateSalesProfile("Designer Laser");
            DateTime since = DateTime.UtcNow.AddSeconds(-1);
            WithDesigner(form =>
            {
                OpenProfile(form, profile);
                Ui(form, () => Field<ToolStripTextBox>(form, "TSTSeqno").Text = "77");
                form.BeginInvoke(new Action(() => Invoke(form, "TSBFieldSelect_Click_1")));
                CustomPrintPreviewDialog preview = null;
                for (int i = 0; i < 100 && preview == null; i++)
                {
                    Thread.Sleep(100);
                    preview = OpenForms().OfType<CustomPrintPreviewDialog>().FirstOrDefault(f => f.Visible);
                }
                Assert.NotNull(preview);
                preview.Invoke(new Action(() => { preview.PrintPreviewControl.Refresh(); preview.Close(); }));
                Ui(form, () => Invoke(form, "TSBprint_Click"));
                Assert.NotNull(CupsPdfAfter(since));
                Ui(form, () => Invoke(form, "toolStripButton1_Click"));
                Assert.Single(Directory.GetFiles(Path.Combine(Environment.CurrentDirectory, "..", "Export"), "A77_501_*.pdf"));
            });
        }

        /// <summary>
        /// The QR / Barcode setting of a box in the designer saves the box's field and size, and the box
        /// takes the size of the sample QR code (Options QRSampleIRN, QRxdimension), which fits the page.
        /// </summary>
        [Fact]
        public void QRSettingOfABoxSavesAndSizesItsSample()
        {
            int profile = db.CreateSalesProfile("Designer QR");
            new DatabaseUtil().ExecuteStatement("insert into PrePrint_Details (PPD_ProfileID, PPD_FieldName, PPD_FieldType, PPD_FieldAlaingMent, PPD_Xpos, PPD_YPos, PPD_Section, PPD_FontName, PPD_textlengh, PPD_width) values (" + profile + ", '', 'Box', '', 300, 20, 1, 'Arial', 50, 50)");
            WithDesigner(form =>
            {
                OpenProfile(form, profile);
                Ui(form, () => Invoke(form, "BtnEdit_Click"));
                PictureBox page = Field<PictureBox>(form, "PicMain");
                Label box = null;
                Ui(form, () =>
                {
                    box = page.Controls.OfType<PrjPrinter.Resources.PrnLabel>().Single(l => l.FieldType == "Box");
                    // a right click on the box opens its menu (BoxMenu) for it
                    MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
                    foreach (int message in new[] { 0x0204, 0x0205 })
                    {
                        wndProc.Invoke(box, new object[] { Message.Create(box.Handle, message, IntPtr.Zero, (IntPtr)((5 << 16) | 5)) });
                    }
                });
                Exception error = null;
                bool done = false;
                form.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        Invoke(form, "qRCodeSettingToolStripMenuItem_Click");
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    done = true;
                }));
                Form setting = null;
                for (int i = 0; i < 100 && setting == null; i++)
                {
                    Thread.Sleep(100);
                    setting = OpenForms().OfType<FrmQRCodeSetting>().FirstOrDefault(f => f.Visible);
                }
                Assert.NotNull(setting);
                setting.Invoke(new Action(() =>
                {
                    Field<ComboBox>(setting, "CmbField").SelectedItem = "QRText";
                    Field<ComboBox>(setting, "CmbSize").SelectedItem = "21x21";
                    Field<Button>(setting, "BtnSave").PerformClick();
                }));
                for (int i = 0; i < 100 && !done; i++)
                {
                    Thread.Sleep(100);
                }
                Assert.Null(error);
                Ui(form, () =>
                {
                    Assert.NotEqual(50, box.Width);
                    Assert.Equal(box.Width, box.Height);
                    Assert.InRange(box.Right, 0, page.Width);
                });
            });
            DataTable saved = new DatabaseUtil().ExecuteQuery("select PPD_FieldName, PPD_FieldAlaingMent from PrePrint_Details where PPD_FieldType='Box' and PPD_ProfileID=" + profile);
            Assert.Equal("QRText", saved.Rows[0]["PPD_FieldName"]);
            Assert.Equal("21x21", saved.Rows[0]["PPD_FieldAlaingMent"]);
        }

        /// <summary>
        /// Selecting one element after another in the designer's property panel (Cls_Property.ObjCurrent)
        /// keeps the width of the element selected when its max length differs from the previous one's.
        /// </summary>
        [Fact]
        public void SelectingAnElementKeepsItsWidth()
        {
            int profile = db.CreateSalesProfile("Designer Select");
            object panel = Activator.CreateInstance(typeof(FrmNewPrintProfile).Assembly.GetType("PrjPrinter.Cls_Property"), true);
            panel.GetType().GetProperty("Intprofile").SetValue(panel, profile);
            using (PrjPrinter.Resources.PrnLabel first = new PrjPrinter.Resources.PrnLabel { FieldType = "Field", Text = "FBillno", Section = 1, Length = 10, Width = 100 })
            using (PrjPrinter.Resources.PrnLabel second = new PrjPrinter.Resources.PrnLabel { FieldType = "Field", Text = "CustName", Section = 1, Length = 20, Width = 150 })
            {
                panel.GetType().GetProperty("ObjCurrent").SetValue(panel, first);
                panel.GetType().GetProperty("ObjCurrent").SetValue(panel, second);
                Assert.Equal(150, second.Width);
                Assert.Equal(20, second.Length);
            }
        }

        /// <summary>
        /// A bill printed with a laser profile (PrjPrinter.exe S SeqNo: BillPrinter.Print) on the CUPS
        /// queue "PDF" holds every column inside the page, the Amount column at 408 included.
        /// </summary>
        [Fact]
        public void LaserBillPrintHoldsEveryColumnInsideThePage()
        {
            int profile = db.CreateSalesProfile("Bill Laser", 0, "PDF", 1);
            new DatabaseUtil().ExecuteStatement("update PrePrint_Details set PPD_Xpos=408 where PPD_FieldName='Amount' and PPD_ProfileID=" + profile);
            new DatabaseUtil().ExecuteStatement("insert into PrePrint_Details (PPD_ProfileID, PPD_FieldName, PPD_FieldType, PPD_FieldAlaingMent, PPD_Xpos, PPD_YPos, PPD_Section, PPD_FontName, PPD_textlengh, PPD_width) values (" + profile + ", 'FBillno', 'Box', '', 20, 100, 1, 'Arial', 10, 150)");
            DateTime since = DateTime.UtcNow.AddSeconds(-1);

            BillPrinter.Instance().Print("S", (int)PrinterDatabase.Seqno, true, PrinterDatabase.TranYear);

            string pdf = CupsPdfAfter(since);
            Assert.NotNull(pdf);
            float width = float.Parse(Regex.Match(File.ReadAllText(pdf), @"/MediaBox\s*\[\s*0 0 ([\d.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
            List<KeyValuePair<char, float>> chars = PrintedChars(pdf);
            string text = new string(chars.Select(c => c.Key).ToArray());
            foreach (string shown in new[] { "A77", "INVOICE", "Paracetamol 500", "150.00", "100.00" })
            {
                int at = text.IndexOf(shown);
                Assert.True(at >= 0, shown + " is not on the page");
                Assert.InRange(chars[at + shown.Length - 1].Value, 0f, width);
            }
            // the barcode of the bill number (Options barxdimension) ends inside the page too
            Assert.InRange(PrintedRightEdge(pdf), 0f, width - 1);
        }

        /// <summary>
        /// A bill with delivered items (PPF_DcStorePrcs) whose names wrap (word drop, 8 characters) and nine
        /// detail lines a page: FrmNewPrintProfile.Savepdf prints each delivered item once, on one page,
        /// and the page count field (TotalPageNo) says 1.
        /// </summary>
        [Fact]
        public void SavepdfCountsTheWrappedLinesOfDeliveredItems()
        {
            DatabaseUtil util = new DatabaseUtil();
            int profile = db.CreateSalesProfile("Bill Delivered");
            util.ExecuteStatement("update PrePrint_Header set PPH_NoOfRows=9 where PPH_ProfileID=" + profile + "; update PrePrint_Details set PPD_WordDrop=1, PPD_textlengh=8 where PPD_FieldName='Prod_Name' and PPD_ProfileID=" + profile);
            util.ExecuteStatement("insert into PrePrint_Details (PPD_ProfileID, PPD_FieldName, PPD_FieldType, PPD_Xpos, PPD_YPos, PPD_Section, PPD_FontName) values (" + profile + ", 'TotalPageNo', 'Field', 350, 60, 1, 'Arial')");
            util.ExecuteStatement("insert into sales_detail (sd_seqno, sd_companyid, sd_tranyear, sd_sno, sd_product_code, sd_product_name, sd_qty, sd_rate, sd_amount) values (" + PrinterDatabase.Seqno + ", 1, '2024', 3, 13, 'Bandage Roll Cotton Crepe', 1, 20, 20)");
            util.ExecuteStatement("update PrePrint_ProfileFor set PPF_DcStorePrcs='PrintSalesDetails' where PPF_sht='S'");
            string folder = Path.Combine(Path.GetTempPath(), "printer-dc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string pdf, text;
            try
            {
                using (FrmNewPrintProfile form = new FrmNewPrintProfile())
                {
                    pdf = form.Savepdf(profile, (int)PrinterDatabase.Seqno, "S", PrinterDatabase.CompanyCode, PrinterDatabase.TranYear, false, "", "", folder).Replace('\\', '/');
                }
                text = Ghostscript("-sDEVICE=txtwrite -o -", pdf);
                Assert.Single(Regex.Matches(File.ReadAllText(pdf), @"/Type\s*/Page\b"));
            }
            finally
            {
                util.ExecuteStatement("update PrePrint_ProfileFor set PPF_DcStorePrcs=null where PPF_sht='S'; delete from sales_detail where sd_sno=3 and sd_seqno=" + PrinterDatabase.Seqno);
                Directory.Delete(folder, true);
            }
            Assert.Matches(@"Ravi Stores\s+1\s*\n", text);
            // once among the sales lines, once among the delivered items
            Assert.Equal(2, Regex.Matches(text, "Paraceta").Count);
        }

        /// <summary>
        /// A report printed grouped (FrmNewPrintProfile.DisplayReport, PPH_Groupby) with word drop on the
        /// group description column (Prod_Name, 12 characters) finishes: the group title prints whole and
        /// the item of each group wraps at 12 characters, after a group title as well.
        /// </summary>
        [Fact]
        public void GroupedReportPrintWithWordDropFinishesAndWrapsItems()
        {
            int profile = db.CreateSalesProfile("Report Grouped", 0, "PDF");
            new DatabaseUtil().ExecuteStatement("update PrePrint_Header set PPH_Groupby='Category' where PPH_ProfileID=" + profile + "; update PrePrint_Details set PPD_WordDrop=1, PPD_textlengh=12 where PPD_FieldName='Prod_Name' and PPD_ProfileID=" + profile);
            DataTable header = new DataTable();
            header.Columns.Add("FBillno");
            header.Columns.Add("CustName");
            header.Rows.Add("R1", "Ravi Stores");
            DataTable detail = new DataTable();
            detail.Columns.Add("Prod_Name");
            detail.Columns.Add("Amount");
            detail.Columns.Add("Category");
            detail.Rows.Add("Paracetamol 500 Tablets", "150", "Tablets");
            detail.Rows.Add("Cough Syrup Honey Lemon", "100", "Syrups");
            DateTime since = DateTime.UtcNow.AddSeconds(-1);

            Assert.True(ReportPrintFinishes(profile, header, detail), "the grouped print did not finish");
            string pdf = CupsPdfAfter(since);
            Assert.NotNull(pdf);
            List<KeyValuePair<char, float>> chars = PrintedChars(pdf);
            string text = new string(chars.Select(c => c.Key).ToArray());
            Assert.Contains("Syrups", text);
            foreach (string[] lines in new[] { new[] { "Paracetamol", "500 Tablets" }, new[] { "Cough Syrup", "Honey Lemon" } })
            {
                int at = text.IndexOf(lines[0] + lines[1]);
                Assert.True(at >= 0, lines[0] + " " + lines[1] + " is not printed in two lines");
                // the second line starts again at the column's left edge
                Assert.True(chars[at + lines[0].Length].Value < chars[at + lines[0].Length - 1].Value, lines[1]);
            }
        }

        /// <summary>
        /// A bill whose sales return (PPF_RtnStorePrcs) wraps (word drop, 20 characters) while its sales lines
        /// do not, two detail lines a page: FrmNewPrintProfile.Savepdf breaks the return's page by the return's
        /// own wrapped lines, so the return prints once and the bill takes two pages.
        /// </summary>
        [Fact]
        public void SavepdfBreaksAReturnPageByItsOwnWrappedLines()
        {
            DatabaseUtil util = new DatabaseUtil();
            int profile = db.CreateSalesProfile("Bill Returns");
            util.ExecuteStatement("update PrePrint_Header set PPH_NoOfRows=2 where PPH_ProfileID=" + profile + "; update PrePrint_Details set PPD_WordDrop=1 where PPD_FieldName='Prod_Name' and PPD_ProfileID=" + profile);
            util.ExecuteStatement("create procedure PrintSalesReturnsTest @seqno bigint, @companycode int, @tranyear varchar(10) as select 1 as Sno, 'Crepe Bandage Roll Large' as Prod_Name, 20 as Amount");
            util.ExecuteStatement("update PrePrint_ProfileFor set PPF_RtnStorePrcs='PrintSalesReturnsTest' where PPF_sht='S'");
            string folder = Path.Combine(Path.GetTempPath(), "printer-rtn-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string text;
            int pages;
            try
            {
                string pdf;
                using (FrmNewPrintProfile form = new FrmNewPrintProfile())
                {
                    pdf = form.Savepdf(profile, (int)PrinterDatabase.Seqno, "S", PrinterDatabase.CompanyCode, PrinterDatabase.TranYear, false, "", "", folder).Replace('\\', '/');
                }
                text = Ghostscript("-sDEVICE=txtwrite -o -", pdf);
                pages = Regex.Matches(File.ReadAllText(pdf), @"/Type\s*/Page\b").Count;
            }
            finally
            {
                util.ExecuteStatement("update PrePrint_ProfileFor set PPF_RtnStorePrcs=null where PPF_sht='S'; drop procedure PrintSalesReturnsTest");
                Directory.Delete(folder, true);
            }
            Assert.Single(Regex.Matches(text, "Crepe Bandage"));
            Assert.Equal(2, pages);
        }

        /// <summary>
        /// A raw dot-matrix bill (FrmNewPrintProfile.DisplayInvoice to the queue DotMatrix) with sales lines
        /// followed only by expiry returns (PPF_ExpRtnSP): the page footer prints once, after the expiry returns.
        /// </summary>
        [Fact]
        public void DotMatrixBillPrintsThePageFooterAfterTheExpiryReturns()
        {
            DatabaseUtil util = new DatabaseUtil();
            int profile = db.CreateSalesProfile("Bill Expiry Returns", 1, "DotMatrix");
            util.ExecuteStatement("insert into PrePrint_Details (PPD_ProfileID, PPD_FieldName, PPD_FieldType, PPD_FieldText, PPD_Xpos, PPD_YPos, PPD_Section, PPD_FontName) values (" + profile + ", 'Text9', 'Label', 'PAGE END', 20, 450, 5, 'Arial')");
            util.ExecuteStatement("update PrePrint_ProfileFor set PPF_ExpRtnSP='PrintSalesDetails' where PPF_sht='S'");
            string[] lines = DotMatrixInvoiceLines(profile, "update PrePrint_ProfileFor set PPF_ExpRtnSP=null where PPF_sht='S'");
            Assert.Single(lines.Where(l => l.Contains("PAGE END")));
            Assert.True(Array.FindIndex(lines, l => l.Contains("PAGE END")) > Array.FindLastIndex(lines, l => l.Contains("Cough Syrup")));
        }

        /// <summary>
        /// A raw dot-matrix bill (FrmNewPrintProfile.DisplayInvoice to the queue DotMatrix) with a word-drop
        /// Batch field that its lines leave empty: the bill prints with its item lines.
        /// </summary>
        [Fact]
        public void DotMatrixBillWithAnEmptyWordDropFieldPrints()
        {
            int profile = db.CreateSalesProfile("Bill Empty Batch", 1, "DotMatrix");
            new DatabaseUtil().ExecuteStatement("insert into PrePrint_Details (PPD_ProfileID, PPD_FieldName, PPD_FieldType, PPD_Xpos, PPD_YPos, PPD_Section, PPD_FontName, PPD_textlengh, PPD_WordDrop) values (" + profile + ", 'Batch', 'Field', 200, 200, 2, 'Arial', 10, 1)");
            Assert.Contains(DotMatrixInvoiceLines(profile, null), l => l.Contains("Paracetamol 500") && l.Contains("150"));
        }

        /// <summary>
        /// A raw dot-matrix bill with manual spacing (PPH_manualSpc) and font commands (DraftFontMode FontCmd)
        /// whose font opens with "27,M": each item line opens with ESC M, the "M" copied as it is.
        /// </summary>
        [Fact]
        public void DotMatrixBillCopiesTheTextPartOfAFontCommand()
        {
            DatabaseUtil util = new DatabaseUtil();
            int profile = db.CreateSalesProfile("Bill Font Command", 1, "DotMatrix");
            util.ExecuteStatement("update PrePrint_Header set PPH_manualSpc=1 where PPH_ProfileID=" + profile + "; insert into Options (optname, optid, optdesc) values ('DraftFontMode', 0, 'FontCmd')");
            util.ExecuteStatement("insert into prePrint_DraftFont (pdf_FontName, pdf_OpenFontCmd, pdf_OpenFontFunc, pdf_CloseFontCmd, pdf_CloseFontFunc, pdf_PrinterType) values ('ARIAL', '27,M', '', '27,P', '', 'N')");
            string[] lines = DotMatrixInvoiceLines(profile, "delete from Options where optname='DraftFontMode'; delete from prePrint_DraftFont where pdf_FontName='ARIAL'");
            Assert.Contains(lines, l => l.Contains("\u001bMParacetamol 500"));
        }

        /// <summary>A report printed (FrmNewPrintProfile.DisplayReport) from page 5 when it has one page: the job finishes.</summary>
        [Fact]
        public void ReportPrintFromAPageAfterTheLastFinishes()
        {
            int profile = db.CreateSalesProfile("Report From Page", 0, "PDF");
            DataTable header = new DataTable();
            header.Columns.Add("FBillno");
            header.Columns.Add("CustName");
            header.Rows.Add("R1", "Ravi Stores");
            DataTable detail = new DataTable();
            detail.Columns.Add("Prod_Name");
            detail.Columns.Add("Amount");
            detail.Rows.Add("Paracetamol 500", "150");
            DateTime since = DateTime.UtcNow.AddSeconds(-1);

            Assert.True(ReportPrintFinishes(profile, header, detail, 5), "the print from page 5 did not finish");
            string pdf = CupsPdfAfter(since);
            Assert.NotNull(pdf);
            File.Delete(pdf);
        }

        /// <summary>
        /// The bills-by-date report (3109) printed through Windows dot-matrix (FrmNewPrintProfile.DisplayReport,
        /// a dot-matrix profile on the queue PDF) with bills of two dates: the second date starts a new page and
        /// both bills print.
        /// </summary>
        [Fact]
        public void DateWiseReportWinDotMatrixPrintsEachDateOnItsOwnPage()
        {
            int profile = db.CreateSalesProfile("Report Bill Dates", 1, "PDF");
            DataTable header = new DataTable();
            foreach (string column in new[] { "FBillno", "CustName", "SubTilte", "SubTilte1", "Report_Title" })
            {
                header.Columns.Add(column);
            }
            header.Rows.Add("R1", "Ravi Stores", "Bill Register", "", "Bill Register");
            DataTable detail = new DataTable();
            foreach (string column in new[] { "Sno", "sh_billNo", "sd_billdate", "Prod_Name", "Amount", "dr_name", "cus_name", "cus_address", "cus_place" })
            {
                detail.Columns.Add(column);
            }
            detail.Rows.Add("1", "77", "2024-05-02", "Paracetamol 500", "150", "", "Ravi Stores", "", "");
            detail.Rows.Add("1", "78", "2024-05-03", "Cough Syrup", "100", "", "Ravi Stores", "", "");
            DateTime since = DateTime.UtcNow.AddSeconds(-1);

            using (FrmNewPrintProfile form = new FrmNewPrintProfile())
            {
                form.DisplayReport(profile, 3109, "S", PrinterDatabase.CompanyCode, PrinterDatabase.TranYear, 1, header, detail, true, "PDF");
            }

            string pdf = CupsPdfAfter(since);
            Assert.NotNull(pdf);
            string text = Ghostscript("-sDEVICE=txtwrite -o -", pdf);
            int pages = Regex.Matches(File.ReadAllText(pdf), @"/Type\s*/Page\b").Count;
            File.Delete(pdf);
            Assert.Equal(2, pages);
            Assert.Contains("Cough Syrup", text);
        }

        /// <summary>
        /// A bill of three item lines printed through Windows dot-matrix (FrmNewPrintProfile.DisplayInvoice, a
        /// Windows-print dot-matrix profile on the queue PDF) with a line in its page header and two item lines
        /// a page: both pages print.
        /// </summary>
        [Fact]
        public void WinDotMatrixBillWithALinePrintsEveryPage()
        {
            DatabaseUtil util = new DatabaseUtil();
            int profile = db.CreateSalesProfile("Bill Win Print", 1, "PDF");
            util.ExecuteStatement("update PrePrint_Header set PPH_WinPrint=1, PPH_PaperModel=1, PPH_NoOfRows=2 where PPH_ProfileID=" + profile);
            util.ExecuteStatement("insert into PrePrint_Details (PPD_ProfileID, PPD_FieldType, PPD_Xpos, PPD_YPos, PPD_Section, PPD_FontName, PPD_textlengh) values (" + profile + ", 'Horizontal Line', 20, 180, 4, 'Arial', 300)");
            util.ExecuteStatement("insert into sales_detail (sd_seqno, sd_companyid, sd_tranyear, sd_sno, sd_product_code, sd_product_name, sd_qty, sd_rate, sd_amount) values (" + PrinterDatabase.Seqno + ", 1, '2024', 3, 13, 'Bandage', 1, 20, 20)");
            DateTime since = DateTime.UtcNow.AddSeconds(-1);

            try
            {
                using (FrmNewPrintProfile form = new FrmNewPrintProfile())
                {
                    form.DisplayInvoice(profile, (int)PrinterDatabase.Seqno, "S", PrinterDatabase.CompanyCode, PrinterDatabase.TranYear, 1, "", "", true, "PDF");
                }
            }
            finally
            {
                util.ExecuteStatement("delete from sales_detail where sd_sno=3 and sd_seqno=" + PrinterDatabase.Seqno);
            }

            string pdf = CupsPdfAfter(since);
            Assert.NotNull(pdf);
            int pages = Regex.Matches(File.ReadAllText(pdf), @"/Type\s*/Page\b").Count;
            File.Delete(pdf);
            Assert.Equal(2, pages);
        }

        /// <summary>
        /// A bill with delivered items (PPF_DcStorePrcs) whose names wrap (word drop, 8 characters) and four
        /// detail lines a page (paper model 1), where the page ends right after the first delivered item:
        /// FrmNewPrintProfile.Savepdf goes on with the second item on the next page, so each item prints once.
        /// </summary>
        [Fact]
        public void SavepdfGoesOnAfterAPageEndingOnTheFirstItemOfASection()
        {
            DatabaseUtil util = new DatabaseUtil();
            int profile = db.CreateSalesProfile("Bill Delivered Break");
            util.ExecuteStatement("update PrePrint_Header set PPH_PaperModel=1, PPH_NoOfRows=4 where PPH_ProfileID=" + profile + "; update PrePrint_Details set PPD_WordDrop=1, PPD_textlengh=8 where PPD_FieldName='Prod_Name' and PPD_ProfileID=" + profile);
            util.ExecuteStatement("insert into sales_detail (sd_seqno, sd_companyid, sd_tranyear, sd_sno, sd_product_code, sd_product_name, sd_qty, sd_rate, sd_amount) values (" + PrinterDatabase.Seqno + ", 1, '2024', 3, 13, 'Bandage', 1, 20, 20)");
            util.ExecuteStatement("update PrePrint_ProfileFor set PPF_DcStorePrcs='PrintSalesDetails' where PPF_sht='S'");
            string folder = Path.Combine(Path.GetTempPath(), "printer-dc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string text;
            try
            {
                using (FrmNewPrintProfile form = new FrmNewPrintProfile())
                {
                    text = Ghostscript("-sDEVICE=txtwrite -o -", form.Savepdf(profile, (int)PrinterDatabase.Seqno, "S", PrinterDatabase.CompanyCode, PrinterDatabase.TranYear, false, "", "", folder).Replace('\\', '/'));
                }
            }
            finally
            {
                util.ExecuteStatement("update PrePrint_ProfileFor set PPF_DcStorePrcs=null where PPF_sht='S'; delete from sales_detail where sd_sno=3 and sd_seqno=" + PrinterDatabase.Seqno);
                Directory.Delete(folder, true);
            }
            // once among the sales lines, once among the delivered items
            Assert.Equal(2, Regex.Matches(text, "Paraceta").Count);
            Assert.Equal(2, Regex.Matches(text, "Syrup").Count);
        }

        /// <summary>
        /// Prints report 1 (FrmNewPrintProfile.DisplayReport) to the queue "PDF" from the given page, on an STA thread of
        /// its own so that a print that never ends fails the test instead of holding it; true when it finishes within 30 s.
        /// </summary>
        private static bool ReportPrintFinishes(int profile, DataTable header, DataTable detail, int fromPage = 0)
        {
            Thread print = new Thread(() =>
            {
                using (FrmNewPrintProfile form = new FrmNewPrintProfile())
                {
                    form.DisplayReport(profile, 1, "S", PrinterDatabase.CompanyCode, PrinterDatabase.TranYear, 1, header, detail, true, "PDF", fromPage);
                }
            });
            print.IsBackground = true;
            print.SetApartmentState(ApartmentState.STA);
            print.Start();
            return print.Join(30000);
        }

        /// <summary>Runs Ghostscript on a PDF with the given device arguments and returns what it writes (output, then errors).</summary>
        private static string Ghostscript(string arguments, string pdf)
        {
            System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo("gs", "-q -dNOPAUSE -dBATCH " + arguments + " \"" + pdf + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            using (System.Diagnostics.Process gs = System.Diagnostics.Process.Start(info))
            {
                System.Threading.Tasks.Task<string> errors = gs.StandardError.ReadToEndAsync();
                string output = gs.StandardOutput.ReadToEnd();
                gs.WaitForExit();
                return output + errors.Result;
            }
        }

        /// <summary>The right edge (points) of everything drawn on a printed PDF's page, by Ghostscript's bbox device.</summary>
        private static float PrintedRightEdge(string pdf)
        {
            return float.Parse(Regex.Match(Ghostscript("-sDEVICE=bbox", pdf), @"%%HiResBoundingBox: [\d.-]+ [\d.-]+ ([\d.-]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>The characters Ghostscript reads from a printed PDF, each with the right edge of its box (points).</summary>
        private static List<KeyValuePair<char, float>> PrintedChars(string pdf)
        {
            return Regex.Matches(Ghostscript("-sDEVICE=txtwrite -dTextFormat=0 -o -", pdf), "<char bbox=\"[\\d.-]+ [\\d.-]+ ([\\d.-]+) [\\d.-]+\" c=\"(.)\"/>").Cast<Match>()
                .Select(m => new KeyValuePair<char, float>(m.Groups[2].Value[0], float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture))).ToList();
        }

        /// <summary>The pages of a PDF as Ghostscript renders them at 144 dpi (two pixels a point).</summary>
        private static Bitmap[] RenderedPages(string pdf)
        {
            string stem = Path.Combine(Path.GetDirectoryName(pdf), "page");
            Ghostscript("-sDEVICE=png16m -r144 -o \"" + stem + "%d.png\"", pdf);
            return Directory.GetFiles(Path.GetDirectoryName(pdf), "page*.png").OrderBy(f => f.Length).ThenBy(f => f).Select(f => new Bitmap(new MemoryStream(File.ReadAllBytes(f)))).ToArray();
        }

        /// <summary>The file cups-pdf writes (~/PDF) for a job of the "PDF" queue sent since the given time, waited for.</summary>
        private static string CupsPdfAfter(DateTime since)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            for (int i = 0; i < 300; i++)
            {
                FileInfo file = Directory.Exists(folder) ? new DirectoryInfo(folder).GetFiles("*.pdf").Where(f => f.LastWriteTimeUtc >= since && f.Length > 0).OrderBy(f => f.LastWriteTimeUtc).LastOrDefault() : null;
                if (file != null)
                {
                    Thread.Sleep(500);
                    return file.FullName;
                }
                Thread.Sleep(100);
            }
            return null;
        }

        /// <summary>
        /// Runs PrjPrinter.exe's start without arguments (the designer, company and year still unset as in a
        /// new process) on a thread of its own, in a Bin folder of its own as 013's ProfilePrint starts it,
        /// gives its window to steps, then closes it.
        /// </summary>
        private static void WithDesigner(Action<FrmNewPrintProfile> steps)
        {
            GlobalVariables.companyCode = 0;
            GlobalVariables.TranYear = "";
            string folder = Environment.CurrentDirectory;
            string install = Path.Combine(Path.GetTempPath(), "designer-" + Guid.NewGuid().ToString("N"));
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(install, "Bin")).FullName;
            MethodInfo main = typeof(FrmNewPrintProfile).Assembly.EntryPoint;
            Thread ui = new Thread(() => main.Invoke(null, new object[] { new string[0] }));
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            FrmNewPrintProfile form = null;
            try
            {
                for (int i = 0; i < 300 && form == null; i++)
                {
                    Thread.Sleep(100);
                    form = OpenForms().OfType<FrmNewPrintProfile>().FirstOrDefault(f => f.Visible);
                }
                Assert.NotNull(form);
                steps(form);
            }
            finally
            {
                if (form != null)
                {
                    form.Invoke(new Action(form.Close));
                }
                ui.Join(30000);
                Application.SetCompatibleTextRenderingDefault(true);
                Environment.CurrentDirectory = folder;
                Directory.Delete(install, true);
                GlobalVariables.companyCode = PrinterDatabase.CompanyCode;
                GlobalVariables.TranYear = PrinterDatabase.TranYear;
            }
        }

        private static Form[] OpenForms()
        {
            try
            {
                return Application.OpenForms.Cast<Form>().ToArray();
            }
            catch (InvalidOperationException)
            {
                return new Form[0];
            }
        }

        /// <summary>Runs a step on the designer's own thread.</summary>
        private static void Ui(Control form, Action step)
        {
            form.Invoke(step);
        }

        private static T Ui<T>(Control form, Func<T> read)
        {
            return (T)form.Invoke(read);
        }

        /// <summary>The designer's Open: profile kind "S", the profile, View.</summary>
        private static void OpenProfile(FrmNewPrintProfile form, int profile)
        {
            Ui(form, () => Invoke(form, "TSPOpenProfile_Click"));
            Ui(form, () =>
            {
                Field<ComboBox>(form, "cmdViewProfileFor").SelectedValue = "S";
                Field<ComboBox>(form, "CmbProfile").SelectedValue = profile;
                Invoke(form, "CmdView_Click");
            });
        }

        /// <summary>Drags the scroll bar of the panel that scrolls the control to its end.</summary>
        private static void ScrollToEnd(Control control)
        {
            Control scroller = control.Parent;
            while (!(scroller is ScrollableControl) || !((ScrollableControl)scroller).AutoScroll)
            {
                scroller = scroller.Parent;
            }
            ((ScrollableControl)scroller).AutoScrollPosition = new Point(0, 10000);
        }

        private static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Invoke(object form, string handler)
        {
            typeof(FrmNewPrintProfile).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }
    }
}
