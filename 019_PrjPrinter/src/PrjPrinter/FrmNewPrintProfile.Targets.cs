/*
 * Prints, previews and PDF-exports print profiles, and handles several events of the profile
 * designer form. DisplayInvoice and DisplayReport read the profile header row through
 * objprint.GetPrnHeader and copy the request into form-level fields (profile id, company, year,
 * dates, page range, data tables, Dataload). They then pick an output route from the header's
 * printer type and Windows-print flag: a PrintDocument sized from the profile,
 * ClsPrintPreView.SubDotMatrix with a temporary output file, or WinDotMatrix drawing. Savepdf
 * hands profiles of printer type 0 to ClsPrintPreView for export. The remaining handlers recolour
 * labels, add summary fields, set up QR or bar code boxes and open related windows.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using GarreDor.Common;

namespace PrjPrinter
{
    public partial class FrmNewPrintProfile : Form
    {
        /// <summary>
        /// Returns "" when output was produced or when there was nothing to do. On a missing or
        /// invalid printer it shows a message box and returns that message instead. BlnPrint false
        /// means preview, true means send to the printer. selectedcopy non-zero produces only that
        /// copy number, otherwise NoOfCopy copies are produced, with 0 treated as 1.
        /// </summary>
        public string DisplayInvoice(int profileid, int IntSeqNo, string strprntfor, int companyid, string tranyear, int NoOfCopy, string frmdate, string todate, bool BlnPrint = true, string PrinterName = "", int selectedcopy = 0, int frompage = 0, int topage = 0)
        {
            // The preview helper is fetched again through Instance() on every call, and the later
            // routes use it.
            ObjprintView = ClsPrintPreView.Instance();
            IntPrintSeqno = IntSeqNo;
            strPrintFor = strprntfor;
            string strPrinter = "";
            // Work happens only for a non-zero sequence number or when both dates are non-empty.
            // For example, IntSeqNo 0 with only frmdate set skips everything and returns "".
            if (IntPrintSeqno != 0 || (frmdate != "" && todate != ""))
            {
                // Rows[0] is read without a row-count check further down, so the profile id must
                // have a header row or an exception is thrown.
                DataTable dtHeader = objprint.GetPrnHeader(profileid);
                IntProfileID = profileid;
                Gcompanyid = companyid;
                Gtranyear = tranyear;
                Gfrmdate = frmdate;
                Gtodate = todate;
                GToPage = topage;
                GFrmPage = frompage;
                // Dataload starts true for each request, and the paper-model-2 branches set it
                // back to false once the detail height has been measured.
                Dataload = true;
                // A printer name passed by the caller takes precedence over the printer stored on
                // the profile.
                if (!string.IsNullOrEmpty(PrinterName))
                {
                    strPrinter = PrinterName;
                }
                else
                {
                    strPrinter = dtHeader.Rows[0]["PPS_PrinterName"].ToString();
                }
                if (strPrinter == "")
                {
                    // The machine name and profile id are included so the user can tell which
                    // workstation and profile lack a printer.
                    MessageBox.Show("Please select the default printer \n Sys :" + Environment.MachineName + " ID:" + profileid.ToString());
                    return "Please select the default printer Sys :" + Environment.MachineName + " ID:" + profileid.ToString();
                }
                if (!objprint.validatePrinterName(strPrinter))
                {
                    MessageBox.Show("Please select the default printer(Invalid Printer Name)");
                    return "Please select the default printer";
                }

                DataRow header = dtHeader.Rows[0];
                // Route choice. Printer type 0 always uses the PrintDocument route, and so does
                // Windows-print 1 when previewing. Otherwise Windows-print 0 goes to SubDotMatrix
                // and anything else to WinDotMatrix. For example, type 1, WinPrint 1 and BlnPrint
                // true lands in the final else branch.
                if (int.Parse(header["PPH_PrinterType"].ToString()) == 0 || (int.Parse(header["PPH_WinPrint"].ToString()) == 1 && !BlnPrint))
                {
                    // Only the exact value "L" means landscape, and every other orientation value
                    // is treated as portrait.
                    bool landscape = header["PPH_orientation"].ToString() == "L";
                    System.Drawing.Printing.PaperSize paper;
                    if (landscape)
                    {
                        // In landscape the stored height becomes the PaperSize width and the
                        // stored width becomes its height. Each value is converted by
                        // GetPixelValue and rounded by Convert.ToInt32. PaperSize reads both
                        // numbers as hundredths of an inch.
                        paper = new System.Drawing.Printing.PaperSize("A4Portrait",
                            Convert.ToInt32(objprint.GetPixelValue(double.Parse(header["PPH_PaperHeight"].ToString()))),
                            Convert.ToInt32(objprint.GetPixelValue(double.Parse(header["PPH_PaperWidth"].ToString()))));
                    }
                    else
                    {
                        paper = new System.Drawing.Printing.PaperSize("Sample",
                            Convert.ToInt32(objprint.GetPixelValue(double.Parse(header["PPH_PaperWidth"].ToString()))),
                            Convert.ToInt32(objprint.GetPixelValue(double.Parse(header["PPH_PaperHeight"].ToString()))));
                    }
                    // CopyTobottom 1 doubles the height and 2 doubles the width, applied after the
                    // landscape swap. For example, a height of 1169 becomes 2338. Any other value
                    // leaves the size unchanged.
                    int copyToBottom = CommonUtil.ConvertToInt(header["PPH_CopyTobottom"].ToString());
                    if (copyToBottom == 1)
                    {
                        paper.Height = paper.Height * 2;
                    }
                    else if (copyToBottom == 2)
                    {
                        paper.Width = paper.Width * 2;
                    }
                    if (header["PPH_PaperModel"].ToString() != "2")
                    {
                        // The paper length is taken from the width column in landscape and from
                        // the height column otherwise. Above 297 it becomes Legal, otherwise A4.
                        double paperLength = double.Parse((landscape ? header["PPH_PaperWidth"] : header["PPH_PaperHeight"]).ToString());
                        paper.RawKind = paperLength > 297d ? (int)PaperKind.Legal : (int)PaperKind.A4;
                    }

                    // Paper model 2 measures the page length from the content. For every other
                    // model, a non-zero PPH_RawKind overrides the A4/Legal kind chosen above.
                    if (header["PPH_PaperModel"].ToString() == "2")
                    {
                        // The height comes from the measured detail height plus the four header
                        // and footer columns, each converted to pixels and rounded separately.
                        // This replaces any height doubling done for CopyTobottom 1, while the
                        // width is kept.
                        Graphics graphics = CreateGraphics();
                        float detailHeight = ObjprintView.getdetailheight(graphics, IntProfileID, IntPrintSeqno, strPrintFor, Gcompanyid, Gtranyear, Gfrmdate, Gtodate);
                        paper.Height = Convert.ToInt32(detailHeight)
                            + Convert.ToInt32(objprint.GetPixelValue(double.Parse(header["PPH_PaperHeader"].ToString())))
                            + Convert.ToInt32(objprint.GetPixelValue(double.Parse(header["PPH_PaperFooter"].ToString())))
                            + Convert.ToInt32(objprint.GetPixelValue(double.Parse(header["PPH_PageHeader"].ToString())))
                            + Convert.ToInt32(objprint.GetPixelValue(double.Parse(header["PPH_PageFooter"].ToString())));
                        Dataload = false;
                    }
                    else if (CommonUtil.ConvertToInt(header["PPH_RawKind"].ToString()) != 0)
                    {
                        paper.RawKind = CommonUtil.ConvertToInt(header["PPH_RawKind"].ToString());
                    }

                    // The PaperSize is already swapped for landscape, and the Landscape flag is
                    // set on the same page settings as well.
                    prnDocument.DefaultPageSettings.PaperSize = paper;
                    prnDocument.DefaultPageSettings.Landscape = landscape;

                    // A preview always uses copy number 1 and blocks until the preview dialog is
                    // closed.
                    if (!BlnPrint)
                    {
                        prnPreview.Document = prnDocument;
                        prnPreview.WindowState = FormWindowState.Maximized;
                        NoofCopy = 1;
                        prnPreview.ShowDialog();
                    }
                    else
                    {
                        // The name is assigned first and then read back, and an empty result stops
                        // printing with a message.
                        prnDocument.PrinterSettings.PrinterName = strPrinter;
                        if (prnDocument.PrinterSettings.PrinterName == "")
                        {
                            MessageBox.Show("Please select the default printer");
                            return "Please select the default printer";
                        }
                        // A non-zero selectedcopy sends one job with NoofCopy set to that number.
                        // Otherwise one job is sent per copy with NoofCopy running 1..N. For
                        // example, NoOfCopy 3 gives three Print calls carrying 1, 2 and 3.
                        if (selectedcopy != 0)
                        {
                            NoofCopy = selectedcopy;
                            prnDocument.Print();
                        }
                        else
                        {
                            if (NoOfCopy == 0)
                            {
                                NoOfCopy = 1;
                            }
                            for (int copy = 0; copy < NoOfCopy; copy++)
                            {
                                NoofCopy = copy + 1;
                                // PrintRange is set to SomePages before each job. The requested
                                // pages were stored earlier in GFrmPage and GToPage.
                                prnDocument.PrinterSettings.PrintRange = PrintRange.SomePages;
                                prnDocument.Print();
                            }
                        }
                    }
                }
                else if (int.Parse(header["PPH_WinPrint"].ToString()) == 0)
                {
                    // Same copy rules as the PrintDocument route: 0 copies becomes 1, and a
                    // preview is forced to a single copy.
                    if (NoOfCopy == 0)
                    {
                        NoOfCopy = 1;
                    }
                    if (!BlnPrint)
                    {
                        NoOfCopy = 1;
                    }
                    if (selectedcopy != 0)
                    {
                        // SubDotMatrix receives the copy number as an argument: selectedcopy when
                        // it is given, otherwise 1..N from the loop.
                        ObjprintView.SubDotMatrix(strPrinter, profileid, IntPrintSeqno, strprntfor, companyid, tranyear, frmdate, todate, BlnPrint, selectedcopy, frompage, topage);
                    }
                    else
                    {
                        for (int copy = 0; copy < NoOfCopy; copy++)
                        {
                            NoofCopy = copy + 1;
                            ObjprintView.SubDotMatrix(strPrinter, profileid, IntPrintSeqno, strprntfor, companyid, tranyear, frmdate, todate, BlnPrint, NoofCopy, frompage, topage);
                        }
                    }
                    // StrPPH_fileName on the preview helper names the generated output file. When
                    // it is empty there is nothing to preview or delete, so the method returns ""
                    // without updating print status.
                    if (string.IsNullOrEmpty(ObjprintView.StrPPH_fileName))
                    {
                        return "";
                    }
                    if (!BlnPrint)
                    {
                        // Preview of this route shows PrntDocprint and resets count to 0 first.
                        // The orientation, however, is written to prnDocument's default page
                        // settings.
                        count = 0;
                        prnDocument.DefaultPageSettings.Landscape = header["PPH_orientation"].ToString() == "L";
                        prnPreview.Document = PrntDocprint;
                        prnPreview.WindowState = FormWindowState.Maximized;
                        prnPreview.ShowDialog();
                    }
                    // After a short pause the output file is deleted only if IsFileLocked reports
                    // it free, and a file that is still locked is left on disk.
                    Thread.Sleep(50);
                    FileInfo printFile = new FileInfo(ObjprintView.StrPPH_fileName);
                    if (!IsFileLocked(printFile))
                    {
                        printFile.Delete();
                    }
                }
                else
                {
                    // The WinDotMatrix route uses the raw header height and width values without
                    // pixel conversion.
                    Graphics graphics = CreateGraphics();
                    float paperHeight = float.Parse(header["PPH_PaperHeight"].ToString());
                    if (header["PPH_PaperModel"].ToString() == "2")
                    {
                        Graphics measureGraphics = CreateGraphics();
                        float detailHeight = ObjprintView.getdetailheight(measureGraphics, IntProfileID, IntPrintSeqno, strPrintFor, Gcompanyid, Gtranyear, Gfrmdate, Gtodate);
                        // For paper model 2 the measured detail height goes through GetMMValue and
                        // is added to the four margin columns parsed directly as integers. For
                        // example, 120 plus 10, 10, 5 and 5 gives 150. Convert.ToInt32 on a string
                        // throws if a column holds a decimal value.
                        paperHeight = Convert.ToInt32(objprint.GetMMValue(detailHeight))
                            + Convert.ToInt32(header["PPH_PaperHeader"].ToString())
                            + Convert.ToInt32(header["PPH_PaperFooter"].ToString())
                            + Convert.ToInt32(header["PPH_PageHeader"].ToString())
                            + Convert.ToInt32(header["PPH_PageFooter"].ToString());
                        Dataload = false;
                    }
                    if (NoOfCopy == 0)
                    {
                        NoOfCopy = 1;
                    }
                    if (!BlnPrint)
                    {
                        NoOfCopy = 1;
                    }
                    bool landscape = header["PPH_orientation"].ToString() == "L";
                    // Orientation is passed as a flag here rather than by swapping width and
                    // height as the PrintDocument route does.
                    if (selectedcopy != 0)
                    {
                        ObjprintView.WinDotMatrix(profileid, IntPrintSeqno, strprntfor, graphics, companyid, tranyear, frmdate, todate, strPrinter, paperHeight, float.Parse(header["PPH_PaperWidth"].ToString()), landscape, selectedcopy, frompage, topage);
                    }
                    else
                    {
                        for (int copy = 0; copy < NoOfCopy; copy++)
                        {
                            NoofCopy = copy + 1;
                            ObjprintView.WinDotMatrix(profileid, IntPrintSeqno, strprntfor, graphics, companyid, tranyear, frmdate, todate, strPrinter, paperHeight, float.Parse(header["PPH_PaperWidth"].ToString()), landscape, NoofCopy, frompage, topage);
                        }
                    }
                }
                // Print status is recorded after any of the three routes, but only for real
                // printing, never for preview, and not after an early return.
                if (BlnPrint)
                {
                    UpdatePrintStatus(strprntfor, IntSeqNo, companyid, tranyear);
                }
            }
            return "";
        }

        /// <summary>
        /// Marks the document as printed through SaveData, created with 0 and given empty strings
        /// for the last two arguments. The int sequence number widens to long.
        /// </summary>
        private void UpdatePrintStatus(string strprntfor, long Seqno, int companyid, string tranyear)
        {
            SaveData objSave = new SaveData(0);
            objSave.UpdatePrintStatus(strprntfor, Seqno, companyid, tranyear, "", "");
        }

        /// <summary>
        /// Only printer type 0 profiles are exported. Any other type shows an alert and returns "".
        /// On success it returns the path produced by ClsPrintPreView.Savepdf, and when Blnview is
        /// true the file is also opened in its associated application.
        /// </summary>
        public string Savepdf(int intprofileid, int Seqno, string strprintfor, int companyid, string strtranyear, bool Blnview, string frmdate, string todate, string StrPath = "")
        {
            DataTable dtHeader = objprint.GetPrnHeader(intprofileid);
            string strFile = "";
            if (int.Parse(dtHeader.Rows[0]["PPH_PrinterType"].ToString()) == 0)
            {
                Graphics graphics = CreateGraphics();
                ObjprintView = ClsPrintPreView.Instance();
                strFile = ObjprintView.Savepdf(intprofileid, Seqno, strprintfor, graphics, companyid, strtranyear, frmdate, todate, StrPath);
                if (Blnview)
                {
                    ShellOpen.Start(strFile);
                }
            }
            else
            {
                AppMessages.DisplayAlertMessage("PDF Export only support for Laser print Profile");
            }
            return strFile;
        }

        /// <summary>
        /// Owner-draws each profile entry in the combo box. Index is -1 when there is no item, and
        /// nothing is drawn then. A profile whose PPH_Active is "0" is drawn in red, and every
        /// other value in black. Any exception is caught and ignored, so the item may be left
        /// partly drawn.
        /// </summary>
        private void CmbProfile_DrawItem(object sender, DrawItemEventArgs e)
        {
            try
            {
                if (e.Index >= 0)
                {
                    e.DrawBackground();
                    DataRowView rowView = (DataRowView)CmbProfile.Items[e.Index];
                    Brush brush = Brushes.Black;
                    string strText = "";
                    if (rowView != null)
                    {
                        strText = rowView["PPH_ProfileName"].ToString();
                        string strStatus = rowView["PPH_Active"].ToString() == "0" ? " Inactive" : " Active";
                        if (strStatus == " Active")
                        {
                            brush = Brushes.Black;
                        }
                        else
                        {
                            brush = Brushes.Red;
                        }
                    }
                    e.Graphics.DrawString(strText, CmbProfile.Font, brush, e.Bounds.X, e.Bounds.Y);
                }
            }
            catch
            {
            }
        }

        private void ChkwinPrint_CheckedChanged(object sender, EventArgs e)
        {
            // Manual spacing can be edited only while Windows printing is unchecked.
            chkmanualspace.Enabled = !ChkwinPrint.Checked;
        }

        private void TSBXMlpreview_Click(object sender, EventArgs e)
        {
            // The preview form is opened modelessly, so this handler returns immediately.
            FrmPreView frmPreview = new FrmPreView();
            frmPreview.Show();
        }

        private void BtnAddChildProfile_Click(object sender, EventArgs e)
        {
            // The child profile window receives the current profile id, its profile-for value and
            // its name, and is shown modelessly.
            FrmChildProfile frmChild = new FrmChildProfile(IntProfileID.ToString(), ObjPrntSave.StrPPH_ProfileFor, ObjPrntSave.StrPPH_ProfileName);
            frmChild.Show();
        }

        /// <summary>
        /// Report counterpart of DisplayInvoice. It is keyed on a non-zero report id, takes its
        /// data from the passed tables and has no date range. It has two routes only: PrintDocument
        /// output as in DisplayInvoice, otherwise WinDotMatrix. Exactly one copy is produced on
        /// every path, and print status is not updated.
        /// </summary>
        public string DisplayReport(int profileid, int IntReportID, string strprntfor, int companyid, string tranyear, int NoOfCopy, DataTable Dthedaer, DataTable DtDetail, bool BlnPrint = true, string PrinterName = "", int frompage = 0, int topage = 0)
        {
            ObjReportprintView = ClsReportPrintPreView.Instance();
            IntPrintReportId = IntReportID;
            // The sequence number is cleared so that no invoice sequence from an earlier call
            // remains in IntPrintSeqno.
            IntPrintSeqno = 0;
            strPrintFor = strprntfor;
            string strPrinter = "";
            if (IntPrintReportId != 0)
            {
                DataTable dtHeader = objprint.GetPrnHeader(profileid);
                IntProfileID = profileid;
                Gcompanyid = companyid;
                Gtranyear = tranyear;
                GToPage = topage;
                GFrmPage = frompage;
                // The caller's header and detail tables are kept in form fields and passed on to
                // WinDotMatrix below.
                GDtHeader = Dthedaer;
                GDtDetail = DtDetail;
                Dataload = true;
                if (!string.IsNullOrEmpty(PrinterName))
                {
                    strPrinter = PrinterName;
                }
                else
                {
                    strPrinter = dtHeader.Rows[0]["PPS_PrinterName"].ToString();
                }
                if (strPrinter == "")
                {
                    MessageBox.Show("Please select the default printer");
                    return "Please select the default printer";
                }
                if (!objprint.validatePrinterName(strPrinter))
                {
                    MessageBox.Show("Please select the default printer(Invalid Printer Name)");
                    return "Please select the default printer";
                }

                DataRow header = dtHeader.Rows[0];
                if (int.Parse(header["PPH_PrinterType"].ToString()) == 0 || (int.Parse(header["PPH_WinPrint"].ToString()) == 1 && !BlnPrint))
                {
                    bool landscape = header["PPH_orientation"].ToString() == "L";
                    System.Drawing.Printing.PaperSize paper;
                    if (landscape)
                    {
                        paper = new System.Drawing.Printing.PaperSize("A4Portrait",
                            Convert.ToInt32(objprint.GetPixelValue(double.Parse(header["PPH_PaperHeight"].ToString()))),
                            Convert.ToInt32(objprint.GetPixelValue(double.Parse(header["PPH_PaperWidth"].ToString()))));
                    }
                    else
                    {
                        paper = new System.Drawing.Printing.PaperSize("Sample",
                            Convert.ToInt32(objprint.GetPixelValue(double.Parse(header["PPH_PaperWidth"].ToString()))),
                            Convert.ToInt32(objprint.GetPixelValue(double.Parse(header["PPH_PaperHeight"].ToString()))));
                    }
                    int copyToBottom = CommonUtil.ConvertToInt(header["PPH_CopyTobottom"].ToString());
                    if (copyToBottom == 1)
                    {
                        paper.Height = paper.Height * 2;
                    }
                    else if (copyToBottom == 2)
                    {
                        paper.Width = paper.Width * 2;
                    }
                    // Unlike DisplayInvoice, there is no paper-model-2 measurement here. The
                    // A4/Legal choice applies for models other than 2, and a non-zero PPH_RawKind
                    // then overrides it for every model.
                    if (header["PPH_PaperModel"].ToString() != "2")
                    {
                        double paperLength = double.Parse((landscape ? header["PPH_PaperWidth"] : header["PPH_PaperHeight"]).ToString());
                        paper.RawKind = paperLength > 297d ? (int)PaperKind.Legal : (int)PaperKind.A4;
                    }
                    if (CommonUtil.ConvertToInt(header["PPH_RawKind"].ToString()) != 0)
                    {
                        paper.RawKind = CommonUtil.ConvertToInt(header["PPH_RawKind"].ToString());
                    }

                    prnDocument.DefaultPageSettings.PaperSize = paper;
                    prnDocument.DefaultPageSettings.Landscape = landscape;

                    if (!BlnPrint)
                    {
                        prnPreview.Document = prnDocument;
                        prnPreview.WindowState = FormWindowState.Maximized;
                        NoofCopy = 1;
                        prnPreview.ShowDialog();
                    }
                    else
                    {
                        prnDocument.PrinterSettings.PrinterName = strPrinter;
                        if (prnDocument.PrinterSettings.PrinterName == "")
                        {
                            MessageBox.Show("Please select the default printer");
                            return "Please select the default printer";
                        }
                        // Copy number 1 is set before the single Print call.
                        NoofCopy = 1;
                        prnDocument.Print();
                    }
                }
                else
                {
                    // Every non-PrintDocument report goes through WinDotMatrix with copy number 1,
                    // and the raw header width and height are passed.
                    Graphics graphics = CreateGraphics();
                    float paperHeight = float.Parse(header["PPH_PaperHeight"].ToString());
                    bool landscape = header["PPH_orientation"].ToString() == "L";
                    ObjReportprintView.WinDotMatrix(profileid, IntReportID, strprntfor, graphics, companyid, tranyear, GDtHeader, GDtDetail, strPrinter, paperHeight, float.Parse(header["PPH_PaperWidth"].ToString()), landscape, 1, frompage, topage);
                }
            }
            return "";
        }

        private void TSMFontColor_Click(object sender, EventArgs e)
        {
            // The label is the control the context menu was opened on. The colour dialog is
            // offered only for Label and Field types.
            PrjPrinter.Resources.PrnLabel label = (PrjPrinter.Resources.PrnLabel)CMTemp.SourceControl;
            if (label.FieldType == "Label" || label.FieldType == "Field")
            {
                ColorDialog colorDialog = new ColorDialog();
                if (colorDialog.ShowDialog() == DialogResult.OK)
                {
                    // When _Labels holds entries, each non-null one gets the colour and is saved,
                    // and the clicked label changes only if it is among them. HideHandles runs
                    // once per array slot. The single-label path runs only for an empty array.
                    if (_Labels.Length > 0)
                    {
                        for (int i = 0; i < _Labels.Length; i++)
                        {
                            if (_Labels[i] != null)
                            {
                                _Labels[i].ForeColor = colorDialog.Color;
                                objprt.Savedetails(_Labels[i], IntProfileID, dd.printmode);
                            }
                            SelectBox.HideHandles();
                        }
                        return;
                    }
                    label.ForeColor = colorDialog.Color;
                    objprt.Savedetails(label, IntProfileID, dd.printmode);
                }
            }
        }

        private void addSummarySeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The summary dialog is modal, and its dtControl table is read once it closes. A null
            // or empty table adds nothing.
            FrmSummaryProfile frmSummary = new FrmSummaryProfile(IntProfileID.ToString(), ObjPrntSave.StrPPH_ProfileFor, ObjPrntSave.StrPPH_ProfileName);
            frmSummary.ShowDialog();
            DataTable dtSummary = frmSummary.dtControl;
            if (dtSummary == null || dtSummary.Rows.Count == 0)
            {
                return;
            }
            // New summary fields are placed at x 50, just above the footer area of the design
            // surface.
            LoadSummaryData(dtSummary, 3, 50, PicMain.Height - objprint.footer, objprint.footer, PicMain.Width - objprint.Ackwidth);
        }

        /// <summary>
        /// For each chosen row, a Summary entry with its PFQ_ID and section 3 is added to
        /// dtControl, and PastControl creates a 130 by 100 control at the given position. Several
        /// rows are therefore all placed at the same point.
        /// </summary>
        private void LoadSummaryData(DataTable Dt, int section = 3, int defaultxpos = 0, int defaultypos = 0, int footerhight = 0, int footerwidth = 0)
        {
            foreach (DataRow row in Dt.Rows)
            {
                dtControl.Rows.Add("Summary", row["PFQ_ID"].ToString(), 3);
                PastControl(defaultxpos, defaultypos, 3, 130, 100, 0, null);
            }
        }

        private void PBSumClose_Click(object sender, EventArgs e)
        {
            SubWindows("");
        }

        private void SCMain_Panel1_Paint(object sender, PaintEventArgs e)
        {
        }

        private void qRCodeSettingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The QR setup is offered only when the profile's profile-for type has QR code fields,
            // and only for a Box control.
            DataTable dtQRFields = objprint.GetQRCodeFields(ObjPrntSave.StrPPH_ProfileFor, "");
            if (dtQRFields != null && dtQRFields.Rows.Count > 0)
            {
                PrjPrinter.Resources.PrnLabel box = (PrjPrinter.Resources.PrnLabel)BoxMenu.SourceControl;
                if (box.FieldType == "Box")
                {
                    FrmQRCodeSetting frmQRCode = new FrmQRCodeSetting(IntProfileID.ToString(), ObjPrntSave.StrPPH_ProfileFor, ObjPrntSave.StrPPH_ProfileName, box.ID.ToString());
                    frmQRCode.ShowDialog();
                    // After the dialog closes, the field name saved for this box index is read
                    // back. An empty result clears the box image.
                    string strFieldName = new DatabaseUtil().GetValue("Select PPD_FieldName from  PrePrint_Details where PPD_ProfileID='" + IntProfileID.ToString() + "'   and PPD_FieldIndex=" + box.ID.ToString(), "", false).ToString();
                    if (!string.IsNullOrEmpty(strFieldName))
                    {
                        // Single quotes in the field name are doubled so the name can sit inside
                        // the SQL string literal.
                        string strFieldType = new DatabaseUtil().GetValue("Select PPF_FieldType from  PrePrint_FieldDtl where PPF_FieldName='" + strFieldName.Replace("'", "''") + "'", "", false).ToString();
                        if (strFieldType == "Bar")
                        {
                            box.Text = strFieldName;
                            box.Image = PrjPrinter.Properties.Resources.BarCodesample;
                            box.FieldAlaingMent = new DatabaseUtil().GetValue("Select PPD_FieldAlaingMent from  PrePrint_Details where PPD_ProfileID='" + IntProfileID.ToString() + "'   and PPD_FieldIndex=" + box.ID.ToString(), "", false).ToString();
                            // The x-dimension option falls back to "13" when the barxdimension
                            // option is missing.
                            float barXDimension = CommonUtil.ConvertTofloat(new DatabaseUtil().GetValue("select optid from Options where optname='barxdimension'", "13", false).ToString());
                            string strBarCodeMode = new DatabaseUtil().GetValue("select optdesc from Options where optname='BarCodeMode'", "", false).ToString();
                            // The box keeps the bar code sample image and is fixed to 150 wide.
                            // The generated image is not stored on the box.
                            Barcode.GenerateQRCode(box.FieldAlaingMent, barXDimension, strFieldName, strBarCodeMode, (decimal)box.Height);
                            box.Width = 150;
                            return;
                        }
                        box.Text = strFieldName;
                        box.Image = PrjPrinter.Properties.Resources.QRCodesample;
                        box.FieldAlaingMent = new DatabaseUtil().GetValue("Select PPD_FieldAlaingMent from  PrePrint_Details where PPD_ProfileID='" + IntProfileID.ToString() + "'   and PPD_FieldIndex=" + box.ID.ToString(), "", false).ToString();
                        float qrXDimension = CommonUtil.ConvertTofloat(new DatabaseUtil().GetValue("select optid from Options where optname='QRxdimension'", "13", false).ToString());
                        string strSampleIRN = new DatabaseUtil().GetValue("select optdesc from Options where optname='QRSampleIRN'", "", false).ToString();
                        // The QR image is generated from the sample IRN option only to size the
                        // box, which keeps the QR sample image.
                        Image qrImage = Barcode.GenerateQRCode(box.FieldAlaingMent, qrXDimension, strSampleIRN, "QR", 0m);
                        box.Width = qrImage.Width;
                        box.Height = qrImage.Height;
                        return;
                    }
                    box.Image = null;
                    return;
                }
            }
            else
            {
                MessageBox.Show("QR Code Fields not available");
            }
        }

        private void TSMSavelocal_Click(object sender, EventArgs e)
        {
        }

        private void TSMUploadServer_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Disposes the designer's component container when disposing is true, then lets the base
        /// Form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
