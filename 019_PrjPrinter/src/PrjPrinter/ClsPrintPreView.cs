/*
 * Lays out a bill from a stored print profile and the bill's data tables. The profile is a set of
 * section tables that give each field's position, font and flags. The result goes to a laser
 * PrintPage surface, a PDFsharp document, a Windows dot-matrix driver or a raw dot-matrix text
 * file. SubDataLoad must run first: it fills every table and derives the line counts, copy offsets
 * and total page count. Each entry point then prints the paper header, the item sections in a
 * fixed order, the footer, the boxes and the lines. Page position, resume row and section marker
 * live in shared fields, so one instance prints one job at a time.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Globalization;


using Microsoft.VisualBasic;

using AxCyriTra;

using GarreDor.Common;

using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Pdf;


namespace PrjPrinter
{
    partial class ClsPrintPreView : Cls_Print
    {
        
        #region Declaration

        /// <summary>
        /// Default text brush. DrawString falls back to it when a layout row has no colour code or
        /// the code cannot be read.
        /// </summary>
        SolidBrush BlackBrush = new SolidBrush(System.Drawing.Color.Black);
        /// <summary>
        /// Holds the object last built by Instance.
        /// </summary>
        private static ClsPrintPreView instance;
        /// <summary>
        /// Full path of the text file SubDotMatrix writes. A caller can still reach the file when
        /// blnprint is false and nothing is sent to the printer.
        /// </summary>
        public string StrPPH_fileName
        {
            get { return _StrPPH_fileName; }
            set { _StrPPH_fileName = value; }
        }
        DataTable dtPrinter;
        /// <summary>
        /// Bill data filled by SubDataLoad from GetSalesValue. The header table supplies one row,
        /// always read as Rows[0]; the others are the item sets. The optional sets may be null.
        /// </summary>
        DataTable dtsalesHeader;
        DataTable dtsalesdetails;
        DataTable dtRtndetails;
        DataTable dtDCdetails;
        /// <summary>
        /// Draft font commands for dot-matrix output. GetFont and getspace look them up by
        /// upper-cased font name when manual spacing is on.
        /// </summary>
        DataTable DraftFont;
        DataTable dtReplacementdetails;
        DataTable dtExpRtndetails;
        DataTable dtOrderdetails;
        /// <summary>
        /// Selects how GetFont builds draft font codes. "FontCmd" turns comma-separated code lists
        /// into characters; any other value concatenates the stored open and close strings.
        /// SubDotMatrix reads it from the DraftFontMode option.
        /// </summary>
        string strfontmode = "FontFunc";
        /// <summary>
        /// Writer for the dot-matrix text file. It is opened and closed within SubDotMatrix;
        /// Sub_Writefile and PrintLine write through it in between.
        /// </summary>
        StreamWriter rdr;
        /// <summary>
        /// True only on the raw text path. GetFont and Getdivvalue use font-specific codes and
        /// divisors only when it is set.
        /// </summary>
        bool Blndotmatrix = false;
        /// <summary>
        /// Set when a page break leaves rows still to print. For laser output the next PrintPage
        /// event sees it and resumes. The footer, footer boxes and summary are drawn only while it
        /// is false, so they land on the last page.
        /// </summary>
        bool BlnHasmore = false;
        /// <summary>
        /// Set from PPH_manualSpc = 1. Dot-matrix columns then come from each field's PPD_FntSpace
        /// gap and from DraftFont strings instead of millimetre positions.
        /// </summary>
        bool BlnFrontSpcDB = false;
        /// <summary>
        /// Becomes true once SubLaserPageDetail or SubDotMatrixDetails starts. Callers that still
        /// see it false print the page header themselves, so a bill with no item layout still gets
        /// one.
        /// </summary>
        bool BlnPrintDtl = false;
        /// <summary>
        /// Second-copy mode from PPH_CopyTobottom: 0 prints one copy, 1 a copy below, 2 a copy
        /// beside. Laser draw calls repeat each item shifted by HeightCopyAs and widthCopyAs.
        /// </summary>
        int IntCopyAs = 0;
        float HeightCopyAs = 0;
        float widthCopyAs = 0;
        /// <summary>
        /// One-based number of the page being laid out. It is checked against Frompage and Topage
        /// and printed by the PageNo field.
        /// </summary>
        int IntpageNo = 0;
        int Intprofileid = 0;
        DataTable dtprintheader;
        DataTable dtprintheddetails;
        DataTable dtprintdtdetails;
        DataTable dtprintftdetails;
        DataTable dtprintPageftdetails;
        DataTable dtprintLines;
        DataTable dtprintPageheddetails;
        DataTable dtprintAckDetails;
        DataTable dtprintSummaryDetails;
        /// <summary>
        /// PrntSRDCBold option; 1 makes section titles print bold.
        /// </summary>
        int BlnPrintBold = 0;
        int InttotPaperline = 0;
        int IntPaperModel = 0;
        /// <summary>
        /// Current Y of the detail cursor in drawing units. It is advanced by measured line heights
        /// and reset to the first detail row Y at the top of each page.
        /// </summary>
        float CutYpos = 0;
        /// <summary>
        /// Line counts of the paper header, page header, page footer, detail area and paper footer.
        /// SubDataLoad or SubDotMatrix derives them from the millimetre sizes in the profile
        /// header.
        /// </summary>
        int Inthedline = 0;
        /// <summary>
        /// Extra spacing from PPH_linespace, added to every measured line height by CurrentY.
        /// </summary>
        int IntLineSpace = 0;
        int Intpagehedline = 0;
        int Intpageftline = 0;
        /// <summary>
        /// Dot-matrix column where a section title starts under manual spacing; taken as the width
        /// of the fields before Prod_Name.
        /// </summary>
        int intdtheaderfontspace = 0;
        string _StrPPH_fileName;
        int Intdtline = 0;
        int Intftline = 0;
        /// <summary>
        /// Field position in millimetres, used by the dot-matrix line builder.
        /// </summary>
        int intmmYpos = 0;
        int intmmXpos = 0;
        int intSpcace = 0;
        int intbackward = 0;
        int intforward = 0;
        /// <summary>
        /// Resume state for one item section. introwcnt is the row index where printing continues
        /// after a page break; intworddroprowcnt is the wrapped-line marker; intPrintedRecord
        /// counts rows done and intPrintedworddrop the extra wrapped lines done. Callers reset all
        /// four before each new section.
        /// </summary>
        int introwcnt = 0;
        int intworddroprowcnt = 0;
        int intPrintedRecord = 0;
        int intPrintedworddrop = 0;
        /// <summary>
        /// Running serial number written into each item's Sno column. It continues across pages and
        /// is reset per section.
        /// </summary>
        int intSnocnt = 0;
        int intRtnrowcnt = 0;
        int intDCrowcnt = 0;
        int intrplrowcnt = 0;
        int intline = 0;
        /// <summary>
        /// Output buffer for the dot-matrix file, one entry per printed line. Null entries become
        /// blank lines when written.
        /// </summary>
        string[] StrDtPrintLine = new string[0];
        string strSpace = "";
        /// <summary>
        /// Dot-matrix column where Prod_Name starts, used to indent section titles.
        /// </summary>
        int IntdotDesSpace = 0;
        /// <summary>
        /// Pixel height of one line of 9 pt Arial plus line spacing. A section's line count is
        /// multiplied by it to estimate that section's height.
        /// </summary>
        int mmlaservalue = 0;
        /// <summary>
        /// Copy number of this print, one-based; it picks the copy label from PPH_CopyDesc.
        /// </summary>
        int IntNoofCopy = 0;
        /// <summary>
        /// Comma-separated copy labels, one per copy number.
        /// </summary>
        string strCopydesc = "";
        /// <summary>
        /// Lines used in the detail area of the current page; compared with Intdtline to decide
        /// page breaks.
        /// </summary>
        int linenochk = 0;
        /// <summary>
        /// Y of the last printed detail row. Detail and page-footer boxes and lines stretch down to
        /// it.
        /// </summary>
        float IntlastYpos = 0;
        /// <summary>
        /// PDFsharp graphics of the current PDF page, replaced each time pdfAddNewpage runs.
        /// </summary>
        XGraphics Pgraph;
        /// <summary>
        /// GDI+ surface for laser output. CurrentY also measures text on it in every mode, so it
        /// must be set before any layout.
        /// </summary>
        Graphics Lgraph;
        /// <summary>
        /// Output target read by every draw call: "L" for laser, "P" for PDF, "WD" for the Windows
        /// dot-matrix driver.
        /// </summary>
        public string StrPrintMode = "L";
        /// <summary>
        /// Section titles printed above each extra item set. They are loaded through GetTitle with
        /// fixed defaults.
        /// </summary>
        string StrSRTitle = "";
        string StrExpTitle = "";
        string StrDcTitle = "";
        string StrExpRtnTitle = "";
        string StrOrderTitle = "";
        string StrTranYear;
        int companyid = 0;
        /// <summary>
        /// Page range to emit; 0 means no limit. Pages outside the range are still laid out so the
        /// counters stay right, but the draw calls output nothing for them.
        /// </summary>
        int Frompage;
        int Topage;
        int GolProfileID;
        /// <summary>
        /// Extra lines each item set needs for wrapped text, from getworddroplinecount.
        /// </summary>
        int IntSalesworddrop;
        int IntRtnworddrop;
        int IntReplaceworddrop;
        int IntDcworddrop;
        int IntExpRtnworddrop;
        int IntOrderworddrop;
        /// <summary>
        /// Row counts per item set. Every set except sales counts one more for its title line, and
        /// an empty set counts 0. The sums are passed as the rows still to come, so paging knows
        /// whether later sections follow.
        /// </summary>
        int IntSalesRowCount;
        int IntRtnRowCount;
        int IntReplaceRowCount;
        int IntDcRowCount;
        int IntExpRntRowCount;
        int IntOrderRowCount;
        /// <summary>
        /// Graphics state saved at the start of a laser print event. It is restored before a page
        /// that precedes Frompage is laid out again into the same event.
        /// </summary>
        System.Drawing.Drawing2D.GraphicsState transState;
        /// <summary>
        /// Dot-matrix paper-feed size and mode, from the Draftbackwardsize and Draftbackwardmode
        /// options.
        /// </summary>
        int backwardsize;
        int backwardnew;
        /// <summary>
        /// Total pages shown by the TotalPageNo field. SubDataLoad computes it; it is 1 when
        /// everything fits on one page.
        /// </summary>
        int IntTotalPage = 1;
        /// <summary>
        /// Marks the section to resume in on the next laser page: empty for sales, then DC, SR,
        /// ESR, EX and ORD.
        /// </summary>
        string Strprintsec = "";

        /// <summary>
        /// Each call builds and stores a fresh object, so no page or section state carries over
        /// from an earlier print.
        /// </summary>
        public static ClsPrintPreView Instance()
        {
            instance = new ClsPrintPreView();
            return instance;
        }

        PdfDocument pdf;
        /// <summary>
        /// PDF page height. 0 makes pdfAddNewpage read it from PPH_PaperHeight; Savepdf sets it in
        /// advance for paper model 2.
        /// </summary>
        int pdfpaperheight = 0;
        /// <summary>
        /// Column that holds group titles and totals when grouping. SubDataLoad may replace it from
        /// PrePrint_ProfileFor.
        /// </summary>
        string StrGroupColumnName = "Prod_Name";
        #endregion
        #region PDF Prints
        /// <summary>
        /// Adds a portrait page sized from the profile and makes it the target of every later PDF
        /// draw call. It then draws the page's non-footer boxes. The width is read from the header
        /// on each call; the height is read only when still 0.
        /// </summary>
        public void pdfAddNewpage()
        {
            if (pdfpaperheight == 0)
            {
                pdfpaperheight = Convert.ToInt32(GetPixelValue(double.Parse(dtprintheader.Rows[0]["PPH_PaperHeight"].ToString())));
            }
            PdfPage page = pdf.AddPage();
            page.Orientation = PageOrientation.Portrait;
            page.Height = pdfpaperheight;
            page.Width = Convert.ToInt32(GetPixelValue(double.Parse(dtprintheader.Rows[0]["PPH_PaperWidth"].ToString())));

            XGraphics g = XGraphics.FromPdfPage(page);
            Pgraph = g;
            // true skips footer (section 3) boxes; Savepdf draws those once at the end.
            subdrawbox(true);
        }

        /// <summary>
        /// Writes the whole bill as one PDF and returns its path, or "" when there is no header row
        /// or no sales and supplied item rows. Page breaks run inside PrintNextpageVaidate, which
        /// adds a PDF page and carries on, so one pass through the sections fills every page. g is
        /// needed only for measuring text.
        /// </summary>
        public string Savepdf(int IntProfile, int IntSeqno, string strprntfor, Graphics g, int intcompanyid, string tranyear, string FrmDate, string Tdate, string StrPath = "")
        {
            pdf = new PdfDocument();
            StrPrintMode = "P";
            companyid = intcompanyid;
            StrTranYear = tranyear;
            // PDF output is a single copy, so a copy label resolves to the first entry of
            // PPH_CopyDesc.
            IntNoofCopy = 1;
            BlnPrintDtl = false;
            SubDataLoad(IntSeqno, strprntfor, IntProfile, FrmDate, Tdate);
            if (dtsalesHeader.Rows.Count == 0)
                return "";
            if (dtsalesdetails.Rows.Count == 0 || dtsalesdetails == null)
            {
                if (dtDCdetails == null || dtDCdetails.Rows.Count == 0)
                {
                    return "";
                }
            }
            Intprofileid = IntProfile;
            pdf.Info.Title = "Invoice Copy";
            Font fnt = new Font("Arial", 9);
            Lgraph = g;
            // Line height of 9 pt Arial. SubLaserPageDetail, SubDrawbox and SubDrawline scale the
            // paper header's line count by it.
            mmlaservalue = int.Parse(CurrentY("test", fnt).ToString());
            // Cleared so pdfAddNewpage reads the paper height again, unless paper model 2 sets it
            // below.
            pdfpaperheight = 0;
            // Paper model 2 gets one page tall enough for every item: the estimated item height
            // plus the paper and page header and footer sizes. getdetailheight reloads the data
            // through SubDataLoad on the way.
            if (IntPaperModel == 2)
            {
                pdfpaperheight = Convert.ToInt32(getdetailheight(Lgraph, IntProfile, IntSeqno, strprntfor, intcompanyid, tranyear, FrmDate, Tdate));
                pdfpaperheight = pdfpaperheight +
                    Convert.ToInt32(GetPixelValue(double.Parse(dtprintheader.Rows[0]["PPH_PaperHeader"].ToString()))) +
                    Convert.ToInt32(GetPixelValue(double.Parse(dtprintheader.Rows[0]["PPH_PaperFooter"].ToString()))) +
                    Convert.ToInt32(GetPixelValue(double.Parse(dtprintheader.Rows[0]["PPH_PageHeader"].ToString()))) +
                    Convert.ToInt32(GetPixelValue(double.Parse(dtprintheader.Rows[0]["PPH_PageFooter"].ToString())));
            }
            IntpageNo = 1;
            pdfAddNewpage();
            string billno = "";
            // The file name is bill number, sequence and a timestamp. Without an FBillno column,
            // or when reading it fails, the print-for code takes the bill number's place. Example:
            // bill INV/12 with sequence 7 gives INV/12_7_<timestamp>.pdf before the character
            // clean-up below.
            if (dtsalesHeader.Columns.Contains("FBillno"))
            {
                try
                {
                    billno = dtsalesHeader.Rows[0]["FBillno"].ToString() + "_" + IntSeqno + "_" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".pdf";
                }
                catch
                {
                    billno = strprntfor + "_" + IntSeqno + "_" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".pdf";
                }
            }
            else
            {
                billno = strprntfor + "_" + IntSeqno + "_" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".pdf";
            }
            string StrDirpath = "";
            // A given folder is used only if it exists. Otherwise the file goes to an Export
            // folder beside the working directory, which is created when missing.
            if (!string.IsNullOrEmpty(StrPath))
            {
                if(Directory.Exists(StrPath))
                {
                    StrDirpath = StrPath;
                }
                else
                {
                    StrDirpath = System.IO.Path.Combine(System.Environment.CurrentDirectory, "../Export");
                }
            }
            else
            {
                    StrDirpath = System.IO.Path.Combine(System.Environment.CurrentDirectory, "../Export");
            }

            if (!Directory.Exists(StrDirpath))
                Directory.CreateDirectory(StrDirpath);

            // Backslashes and the characters a file name cannot hold (such as '/' and ':') in the
            // bill number would leave the folder or fail the save, so they become dashes.
            string OutputFilename = StrDirpath + "\\" + string.Join("-", billno.Replace("\\", "-").Split(Path.GetInvalidFileNameChars()));

            // The paper header (section 1) and the acknowledgement (section 6) are drawn on the
            // first page.
            SubLaserfooter(dtprintheddetails, 1);
            SubLaserfooter(dtprintAckDetails, 6);
            linenochk = 0;
            CutYpos = 0;
            // Sections print in a fixed order. The last argument counts the rows, titles included,
            // of all later sections; PrintNextpageVaidate uses it to tell whether output follows
            // this section. Each later section restarts from row 0 with cleared counters.
            if (dtsalesdetails != null && dtsalesdetails.Rows.Count > 0)
            {
                SubLaserPageDetail(null, dtsalesdetails, "", IntSalesworddrop, IntRtnRowCount + IntDcRowCount + IntReplaceRowCount + IntExpRntRowCount + IntOrderRowCount);
            }
            if (dtDCdetails != null && dtDCdetails.Rows.Count > 0)
            {
                intworddroprowcnt = 0;
                intPrintedworddrop = 0;
                intPrintedRecord = 0;
                introwcnt = 0;
                SubLaserPageDetail(null, dtDCdetails, StrDcTitle, IntDcworddrop, IntRtnRowCount + IntReplaceRowCount + IntExpRntRowCount + IntOrderRowCount);
                Strprintsec = "DC";
            }
            if (dtRtndetails != null && dtRtndetails.Rows.Count > 0)
            {
                intworddroprowcnt = 0;
                intPrintedworddrop = 0;
                intPrintedRecord = 0;
                introwcnt = 0;
                SubLaserPageDetail(null, dtRtndetails, StrSRTitle, IntRtnworddrop, IntReplaceRowCount + IntExpRntRowCount + IntOrderRowCount);
                Strprintsec = "SR";
            }
            if (dtExpRtndetails != null && dtExpRtndetails.Rows.Count > 0)
            {
                intworddroprowcnt = 0;
                intPrintedworddrop = 0;
                intPrintedRecord = 0;
                introwcnt = 0;
                SubLaserPageDetail(null, dtExpRtndetails, StrExpRtnTitle, IntExpRtnworddrop, IntReplaceRowCount + IntOrderRowCount);
                Strprintsec = "ESR";
            }
            if (dtReplacementdetails != null && dtReplacementdetails.Rows.Count > 0)
            {
                intworddroprowcnt = 0;
                intPrintedworddrop = 0;
                intPrintedRecord = 0;
                introwcnt = 0;
                SubLaserPageDetail(null, dtReplacementdetails, StrExpTitle, IntReplaceworddrop, IntOrderRowCount);
                Strprintsec = "EX";
            }

            if (dtOrderdetails != null && dtOrderdetails.Rows.Count > 0)
            {
                intworddroprowcnt = 0;
                intPrintedworddrop = 0;
                intPrintedRecord = 0;
                introwcnt = 0;
                SubLaserPageDetail(null, dtOrderdetails, StrOrderTitle, IntOrderworddrop, 0);
                Strprintsec = "ORD";
            }

            // With no item layout nothing has printed the page header yet, so it is drawn here.
            if (!BlnPrintDtl)
            {
                SubLaserfooter(dtprintPageheddetails, 4);
            }

            // The footer prints only after the last row. Paper model 2 places it under the last
            // detail line at CutYpos instead of its fixed Y.
            if (!BlnHasmore)
            {
                if (IntPaperModel != 2)
                {
                    SubLaserfooter(dtprintftdetails, 3);
                }
                else
                {
                    SubLaserfooter(dtprintftdetails, 3, 0, 0, true, CutYpos);
                }
            }
            
            // false draws only the footer boxes, now that the final page is known.
            subdrawbox(false);

            subline();
            pdf.Save(OutputFilename);
            // Dropped so the next call starts a new document.
            pdf = null;
            return OutputFilename;
        }

        #endregion

        #region "Pdf common Function"

        /// <summary>
        /// True when the text parses as a double in the current culture. "12.5" and " 7 " pass; "",
        /// "12a" and null fail.
        /// </summary>
        public bool IsNumeric(string Strvalue)
        {
            if (Strvalue == null)
            {
                return false;
            }
            try
            {
                if (Strvalue != null)
                {
                    Double theNumber = Double.Parse(Strvalue);
                }
                else
                {
                    Double theNumber = Double.Parse(Strvalue.ToString());
                }
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// blnstrart true draws every box except the footer ones; false draws only the footer
        /// boxes.
        /// </summary>
        public void subdrawbox(bool blnstrart = true)
        {
            SubDrawbox(Intprofileid, false, blnstrart);
        }
        public void subline()
        {
            SubDrawline(Intprofileid, false);
        }

        /// <summary>
        /// False for pages before Frompage. Draw calls use it to skip output while the layout still
        /// advances.
        /// </summary>
        bool FromPageValidate()
        {
            if (Frompage != 0 && IntpageNo < Frompage)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// False once IntpageNo passes Topage.
        /// </summary>
        bool ToPageValidate()
        {
            if (Topage != 0 && IntpageNo > Topage)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Draws one layout field's text at the given position on the target StrPrintMode selects.
        /// Getformat first applies the decimals, the expiry format and the length limit.
        /// </summary>
        public void DrawString(string StrDrawstring, DataRow row, float xpos, float ypos)
        {
            if (!FromPageValidate())
            {
                return;
            }
            // A Detail_SubTitle field whose text is still the placeholder is left blank; section
            // titles pass real text through this field.
            if (row["PPD_FieldName"].ToString() == "Detail_SubTitle" && StrDrawstring == "<<SubTitle>>")
            {
                return;
            }

            if (StrPrintMode == "L")//For Laser Printer
            {
                SolidBrush fontcolor = BlackBrush;
                try
                {
                    // PPD_ColorCode is an ARGB integer; 0 or an unreadable value keeps black.
                    // Color.FromArgb reads alpha from the top byte, so a stored code must carry
                    // it: -16777216 is opaque black.
                    if (CommonUtil.ConvertToInt(row["PPD_ColorCode"].ToString()) != 0)
                    {
                        fontcolor = new SolidBrush(System.Drawing.Color.FromArgb(CommonUtil.ConvertToInt(row["PPD_ColorCode"].ToString())));
                    }
                }
                catch
                {
                    fontcolor = BlackBrush;
                }

                Lgraph.DrawString(Getformat(StrDrawstring, row, 0), GetFontStyle(row), fontcolor, xpos, ypos, GetTextalign(row));
                // The second copy is drawn at the copy offset. For PrintCopyDesc it takes the next
                // label instead: with labels "Original,Duplicate" and copy 1, the first copy reads
                // Original and the offset copy Duplicate. With too few labels the same text
                // repeats.
                if (IntCopyAs != 0)
                {
                    if (row["PPD_FieldName"].ToString() == "PrintCopyDesc")
                    {
                        if (strCopydesc != "")
                        {
                            string[] strcpydesc = strCopydesc.Split(',');
                            if (strcpydesc.Length >= IntNoofCopy + 1)
                            {
                                if (IntNoofCopy + 1 > 0)
                                {
                                    StrDrawstring = strcpydesc[IntNoofCopy + 1 - 1];
                                }
                            }
                        }
                    }
                    Lgraph.DrawString(Getformat(StrDrawstring, row, 0), GetFontStyle(row), fontcolor, xpos + widthCopyAs, ypos + HeightCopyAs, GetTextalign(row));
                }
            }
            else if (StrPrintMode == "WD")//For Window drot matrix
            {
                // The Windows dot-matrix driver takes millimetre positions plus the raw layout
                // attributes and does its own font handling.
                DotMatrix.VBWinPrint.printText(Getformat(StrDrawstring, row, 0), GetMMValue(xpos), GetMMValue(ypos), "", float.Parse(row["PPD_Xpos"].ToString()), float.Parse(row["PPD_YPos"].ToString()), row["PPD_FontName"].ToString(), float.Parse(row["PPD_FontSize"].ToString()), short.Parse(row["PPD_FontBold"].ToString()), short.Parse(row["PPD_FontIntalic"].ToString()), short.Parse(row["PPD_FontUnderLine"].ToString()), short.Parse(row["PPD_textalign"].ToString()), short.Parse(row["PPD_textlengh"].ToString()), row["PPD_ColorCode"].ToString(), short.Parse(row["PPD_width"].ToString()), "");
            }
            else
            {
                // PDF text is always black; PPD_ColorCode is not read here.
                Pgraph.DrawString(Getformat(StrDrawstring, row, 0), GetpdfFontStyle(row), XBrushes.Black, xpos, ypos, GetpdfTextalign(row));
            }
        }

        /// <summary>
        /// intColor is used only for laser output. PDF lines are always black, 1 unit wide. Windows
        /// dot-matrix prints text only, so it draws no lines.
        /// </summary>
        public void DrawLine(int xpos1, int ypos1, int xpos2, int ypos2, int intColor)
        {

            if (!FromPageValidate())
            {
                return;
            }

            if (StrPrintMode == "L")
            {
                Pen blackPen = new Pen(System.Drawing.Color.FromArgb(intColor));
                blackPen.Width = 1;
                Lgraph.DrawLine(blackPen, xpos1, ypos1, xpos2, ypos2);
                if (IntCopyAs != 0)
                {
                    // The copy line is shifted by the same offsets as the copy text.
                    Lgraph.DrawLine(blackPen, xpos1 + widthCopyAs, ypos1 + HeightCopyAs, xpos2 + widthCopyAs, ypos2 + HeightCopyAs);
                }
            }
            else if (StrPrintMode == "P")
            {
                XPen blackPen = new XPen(XColors.Black);
                blackPen.Width = 1;
                Pgraph.DrawLine(blackPen, xpos1, ypos1, xpos2, ypos2);
            }
        }

        /// <summary>
        /// Fills the box with the ARGB colour, then outlines it in black 2 units wide. A colour
        /// code of 0 has zero alpha, so that box shows only its outline.
        /// </summary>
        public void DrawRectangle(int xpos1, int ypos1, int width, int height, int intColor)
        {
            if (!FromPageValidate())
            {
                return;
            }

            if (StrPrintMode == "L")
            {

                Pen blackPen = new Pen(System.Drawing.Color.Black);
                blackPen.Width = 2;
                // Rectangle needs whole numbers, so the fill offsets round up; the outline uses
                // the exact float offset.
                int xoffset = (int)Math.Ceiling(widthCopyAs);
                int yoffoff = (int)Math.Ceiling(HeightCopyAs);
                Rectangle r = new Rectangle(xpos1, ypos1, width, height);

                Lgraph.FillRectangle(new SolidBrush(System.Drawing.Color.FromArgb(intColor)), r);
                Lgraph.DrawRectangle(blackPen, xpos1, ypos1, width, height);

                if (IntCopyAs != 0)
                {
                    Rectangle rr = new Rectangle(xpos1 + xoffset, ypos1 + yoffoff, width, height);
                    Lgraph.FillRectangle(new SolidBrush(System.Drawing.Color.FromArgb(intColor)), rr);
                    Lgraph.DrawRectangle(blackPen, xpos1 + widthCopyAs, ypos1 + HeightCopyAs, width, height);
                }
            }
            else
            {
                XPen blackPen = new XPen(XColors.Black);
                blackPen.Width = 2;
                XSolidBrush sbrush = new XSolidBrush(XColor.FromArgb(intColor));
                sbrush.Color = XColor.FromArgb(intColor);
                // PDFsharp fills and outlines in one call, so no separate copy is drawn in PDF.
                Pgraph.DrawRectangle(blackPen, sbrush, xpos1, ypos1, width, height);
            }
        }

        /// <summary>
        /// Draws either a generated code image (Img) at its own width, or the image in MStream
        /// stretched to width by height.
        /// </summary>
        public void DrawImage(MemoryStream MStream, int xpos1, int ypos1, int width, int height, System.Drawing.Image Img = null)
        {
            if (!FromPageValidate())
            {
                return;
            }
            if (Img != null)
            {
                int imgheight = Img.Height;

                // Barcodes take the layout height when one is set; QR codes keep their own height.
                // Example: a 300 x 80 barcode in a box 50 high prints 300 x 50.
                if (Img.Tag == "Bar" && height > 0)
                {
                    imgheight = height;
                }


                if (StrPrintMode == "L")
                {
                    Lgraph.DrawImage(Img, xpos1, ypos1, Img.Width, imgheight);

                    if (IntCopyAs != 0)
                    {
                        Lgraph.DrawImage(Img, xpos1 + widthCopyAs, ypos1 + HeightCopyAs, Img.Width, imgheight);
                    }
                }
                else
                {
                    // PDFsharp takes the image as a stream, so the GDI+ image is written out as PNG.
                    Bitmap tempBitmap = new Bitmap(Img);
                    XImage curimgsource = XImage.FromStream(CreateStreamFromBitmap(tempBitmap));
                    
                    Pgraph.DrawImage(curimgsource, xpos1, ypos1, Img.Width, imgheight);
                }
            }
            else if (StrPrintMode == "L")
            {
                Lgraph.DrawImage(System.Drawing.Image.FromStream(MStream), xpos1, ypos1, width, height);
                if (IntCopyAs != 0)
                {
                    Lgraph.DrawImage(System.Drawing.Image.FromStream(MStream), xpos1 + widthCopyAs, ypos1 + HeightCopyAs, width, height);
                }
            }
            else
            {
                // The stream is read as a bitmap and written back as PNG, because
                // XImage.FromStream takes a stream.
                Bitmap oBitmap = (Bitmap)System.Drawing.Image.FromStream(MStream, true, true);
                XImage ximage = XImage.FromStream(CreateStreamFromBitmap(oBitmap));
                Pgraph.DrawImage(ximage, xpos1, ypos1, width, height);


            }
        }

        /// <summary>
        /// Writes the bitmap as PNG into a stream for XImage.FromStream. Passing null throws
        /// ArgumentNullException.
        /// </summary>
        public static System.IO.Stream CreateStreamFromBitmap(System.Drawing.Bitmap bitmap)
        {
            if (bitmap == null)
                throw new ArgumentNullException("bitmap");

            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            // Rewinds so the reader starts at the PNG header rather than at the end of the written
            // data.
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Returns a copy of the items with a title row before each group and, when GroupTotal is
        /// "1", a total row after it. It adds the GroupOrder and GroupValue columns to the input
        /// table itself, so the same table cannot pass through twice. Titles (GroupOrder 1), items
        /// (2) and totals (3) let SubDataLoad sort each GroupValue block into that order.
        /// </summary>
        private DataTable Groupby(DataTable Dtable, string GroupByColumnName, string GroupTotal)
        {
            DataColumn Order;
            Order = new DataColumn("GroupOrder", typeof(System.Int32));
            Order.DefaultValue = "2";
            Dtable.Columns.Add(Order);

            DataColumn GrpValue;
            GrpValue = new DataColumn("GroupValue", typeof(System.String));
            GrpValue.DefaultValue = "";
            Dtable.Columns.Add(GrpValue);

            DataTable NewTable = Dtable.Clone();
            // Groups keep the order in which their first row appears.
            var Group = from row in Dtable.AsEnumerable()
                        group row by row[GroupByColumnName];

            foreach (var group in Group)
            {
                DataRow drGrouptitle = NewTable.NewRow();
                drGrouptitle[StrGroupColumnName] = group.Key.ToString();
                drGrouptitle["GroupOrder"] = "1";
                drGrouptitle["GroupValue"] = group.Key.ToString();
                // An empty key gets no title row, but its items and total are still added.
                if (!string.IsNullOrEmpty(group.Key.ToString()))
                {
                    NewTable.Rows.Add(drGrouptitle);
                }

                // Every item records its group key, so the later sort keeps it with its title and
                // total.
                foreach (DataRow subrow in group)
                {
                    subrow["GroupValue"] = group.Key.ToString();
                    NewTable.ImportRow(subrow);
                }

                // Totals sum each detail field flagged PPD_Total=1 over this group's source rows.
                // Example: two rows with Amount 10 and 15 give a total row with Amount 25. Any
                // failure drops the total row for that group only.
                if (GroupTotal == "1")
                {
                    try
                    {
                        DataRow drGroupTotal = NewTable.NewRow();
                        drGroupTotal[StrGroupColumnName] = "Group Total";
                        drGroupTotal["GroupOrder"] = "3";
                        drGroupTotal["GroupValue"] = group.Key.ToString();

                        foreach (DataRow row in dtprintdtdetails.Select("PPD_Total=1"))
                        {
                            // The key is quoted in the filter, so keys compare as text.
                            string groupsum = Dtable.Compute("Sum([" + row["PPD_FieldName"] + "])", GroupByColumnName + "='" + group.Key.ToString() + "'").ToString();
                            drGroupTotal[row["PPD_FieldName"].ToString()] = groupsum.ToString();
                        }

                        NewTable.Rows.Add(drGroupTotal);
                    }
                    catch
                    {
                    }
                }
            }
            return NewTable;
        }

        #endregion
        #region Common Data load
        /// <summary>
        /// Loads the profile sections and the bill's item sets, then derives wrap counts, row
        /// counts and copy offsets. It also applies grouping and sorting, sets section titles and
        /// line counts, and works out the total page count. Every print entry point calls it first.
        /// </summary>
        public void SubDataLoad(int IntSeqno, string strprntfor, int IntProfile, string strfmdate, string strtdate)
        {
            IntCopyAs = 0;
            widthCopyAs = 0;
            HeightCopyAs = 0;
            int intsaleid = IntSeqno;
            GolProfileID = IntProfile;
            // Section numbers as the print code uses them: 1 paper header, 2 detail, 3 paper
            // footer, 4 page header, 5 page footer, 6 acknowledgement. The summary layouts come
            // from the second flag.
            dtprintheader = GetPrnHeader(IntProfile);
            dtprintheddetails = GetPrnDetails(IntProfile, 1, 0);
            dtprintdtdetails = GetPrnDetails(IntProfile, 2, 0);

            dtprintftdetails = GetPrnDetails(IntProfile, 3, 0);
            dtprintPageheddetails = GetPrnDetails(IntProfile, 4, 0);
            dtprintPageftdetails = GetPrnDetails(IntProfile, 5, 0);
            dtprintAckDetails = GetPrnDetails(IntProfile, 6, 0);
            dtprintSummaryDetails = GetPrnDetails(IntProfile, 0, 1);

            // GetSalesValue kinds: 0 header, 1 sold items, 2 returns, 3 supplied items, 6
            // replacements, 7 expiry returns, 8 bounced orders.
            dtsalesHeader = GetSalesValue(0, intsaleid, strprntfor, companyid, StrTranYear, strfmdate, strtdate);
            dtsalesdetails = GetSalesValue(1, intsaleid, strprntfor, companyid, StrTranYear, strfmdate, strtdate);
            dtRtndetails = GetSalesValue(2, intsaleid, strprntfor, companyid, StrTranYear, strfmdate, strtdate);
            dtDCdetails = GetSalesValue(3, intsaleid, strprntfor, companyid, StrTranYear, strfmdate, strtdate);

            // For print-for "S", options can hide the replacement and expiry-return items. Bounced
            // orders load only when PrintbouncedSO is not "0".
            if (strprntfor == "S" && GetTitle("DntPrintReplaceItemSal", "0").Equals("1"))
            {
                dtReplacementdetails = null;
            }
            else
            {
                dtReplacementdetails = GetSalesValue(6, intsaleid, strprntfor, companyid, StrTranYear, strfmdate, strtdate);
            }

            if (strprntfor == "S" && GetTitle("DntPrintExpiryItemSal", "0").Equals("1"))
            {
                dtExpRtndetails = null;
            }
            else
            {
                dtExpRtndetails = GetSalesValue(7, intsaleid, strprntfor, companyid, StrTranYear, strfmdate, strtdate);
            }

            if (strprntfor == "S" && GetTitle("PrintbouncedSO", "0").Equals("0"))
            {
                dtOrderdetails = null;
            }
            else
            {
                dtOrderdetails = GetSalesValue(8, intsaleid, strprntfor, companyid, StrTranYear, strfmdate, strtdate);
            }

            // Wrap counts are taken before grouping and sorting, so they cover only the original
            // item rows.
            IntSalesworddrop = getworddroplinecount(dtsalesdetails);
            IntRtnworddrop = getworddroplinecount(dtRtndetails);
            IntReplaceworddrop = getworddroplinecount(dtReplacementdetails);
            IntDcworddrop = getworddroplinecount(dtDCdetails);
            IntExpRtnworddrop = getworddroplinecount(dtExpRtndetails);
            IntOrderworddrop = getworddroplinecount(dtOrderdetails);

            // Sales rows count without a title line; every other non-empty set adds one for its
            // title.
            IntSalesRowCount = dtsalesdetails.Rows.Count;
            IntDcRowCount = 0;
            IntRtnRowCount = 0;
            IntReplaceRowCount = 0;
            IntExpRntRowCount = 0;
            IntOrderRowCount = 0;

            if (dtDCdetails != null && dtDCdetails.Rows.Count > 0)
            {
                IntDcRowCount = dtDCdetails.Rows.Count + 1;
            }
            else
            {
                IntRtnRowCount = 0;
            }

            if (dtRtndetails != null && dtRtndetails.Rows.Count > 0)
            {
                IntRtnRowCount = dtRtndetails.Rows.Count + 1;
            }
            else
            {
                IntRtnRowCount = 0;
            }

            if (dtReplacementdetails != null && dtReplacementdetails.Rows.Count > 0)
            {
                IntReplaceRowCount = dtReplacementdetails.Rows.Count + 1;
            }
            else
            {
                IntReplaceRowCount = 0;
            }

            if (dtExpRtndetails != null && dtExpRtndetails.Rows.Count > 0)
            {
                IntExpRntRowCount = dtExpRtndetails.Rows.Count + 1;
            }
            else
            {
                IntExpRntRowCount = 0;
            }

            if (dtOrderdetails != null && dtOrderdetails.Rows.Count > 0)
            {
                IntOrderRowCount = dtOrderdetails.Rows.Count + 1;
            }
            else
            {
                IntOrderRowCount = 0;
            }

            // Copy offset in pixels: the paper size along the copy direction plus PPH_CopySpace.
            // Example: height 140 mm and space 8 mm give a 148 mm offset, converted to pixels, for
            // copy mode 1.
            IntCopyAs = int.Parse(dtprintheader.Rows[0]["PPH_CopyTobottom"].ToString());
            if (IntCopyAs == 1)
            {
                HeightCopyAs = GetFltPixelValue(float.Parse(dtprintheader.Rows[0]["PPH_PaperHeight"].ToString()) + float.Parse(dtprintheader.Rows[0]["PPH_CopySpace"].ToString()));
            }
            else if (IntCopyAs == 2)
            {
                widthCopyAs = GetFltPixelValue(float.Parse(dtprintheader.Rows[0]["PPH_PaperWidth"].ToString()) + float.Parse(dtprintheader.Rows[0]["PPH_CopySpace"].ToString()));
            }

            // The group column must be settled before Groupby, which writes titles and totals into
            // it.
            StrGroupColumnName = "Prod_Name";
            string listgroup = new DatabaseUtil().GetValue("select PPF_groupDescClm from PrePrint_ProfileFor where PPF_Sht='" + strprntfor.Replace("'", "''") + "'  ", "").ToString();
            if (!string.IsNullOrEmpty(listgroup))
            {
                if (listgroup != "0")
                {
                    StrGroupColumnName = listgroup;
                }
            }
            // Grouping applies to sales and supplied items only.
            if (dtprintheader.Rows[0]["PPH_Groupby"].ToString() != "")
            {
                dtsalesdetails = Groupby(dtsalesdetails, dtprintheader.Rows[0]["PPH_Groupby"].ToString(), dtprintheader.Rows[0]["PPH_GroupTotal"].ToString());
                if (dtDCdetails != null && dtDCdetails.Rows.Count > 0)
                {
                    dtDCdetails = Groupby(dtDCdetails, dtprintheader.Rows[0]["PPH_Groupby"].ToString(), dtprintheader.Rows[0]["PPH_GroupTotal"].ToString());
                }
            }
            // Without grouping, rows sort by PPH_Orderby when that column exists. With grouping
            // the sort keeps each block together: GroupValue, then title, items and total, then
            // the order column.
            if (dtprintheader.Rows[0]["PPH_Orderby"].ToString() != "")
            {
                if (dtprintheader.Rows[0]["PPH_Groupby"].ToString() == "")
                {
                    if (dtsalesdetails.Columns.Contains(dtprintheader.Rows[0]["PPH_Orderby"].ToString()))
                    {
                        DataView dView = dtsalesdetails.DefaultView;
                        dView.Sort = dtprintheader.Rows[0]["PPH_Orderby"].ToString();
                        dtsalesdetails = dView.ToTable();
                    }
                }
                else
                {
                    if (dtsalesdetails.Columns.Contains("GroupOrder"))
                    {
                        DataView dView = dtsalesdetails.DefaultView;
                        dView.Sort = "GroupValue Asc,GroupOrder ASC," + dtprintheader.Rows[0]["PPH_Orderby"].ToString();
                        dtsalesdetails = dView.ToTable();
                    }
                }
            }
            // Titles can be set per print-for code; the fixed texts are the defaults.
            StrSRTitle = GetTitle(strprntfor + "-BillPrintSRTitle", "*** Sales Return ***");
            StrExpTitle = GetTitle(strprntfor + "-BillPrintExpTitle", "*** Expiry Replacement ***");
            StrDcTitle = GetTitle(strprntfor + "-BillPrintDcTitle", "*** Supplied Item***");
            StrExpRtnTitle = GetTitle(strprntfor + "-BillPrintEXPRtnTitle", "*** Expiry Return ***");
            StrOrderTitle = GetTitle(strprntfor + "-BillPrintOrderTitle", "*** Bounced Product ***");
            BlnPrintBold = CommonUtil.ConvertToInt(GetTitle("PrntSRDCBold", "0"));

            // Section sizes in the header are millimetres. GetlasrerSectionLine turns them into
            // line counts at 5 mm per line, so a 40 mm paper header gives 8 lines.
            IntLineSpace = Convert.ToInt32(dtprintheader.Rows[0]["PPH_linespace"].ToString());
            Inthedline = Convert.ToInt32(GetlasrerSectionLine(dtprintheader.Rows[0]["PPH_PaperHeader"].ToString()));
            Intftline = Convert.ToInt32(GetlasrerSectionLine(dtprintheader.Rows[0]["PPH_PaperFooter"].ToString()));
            strCopydesc = dtprintheader.Rows[0]["PPH_CopyDesc"].ToString();
            Intpagehedline = Convert.ToInt32(GetlasrerSectionLine(dtprintheader.Rows[0]["PPH_PageHeader"].ToString()));
            Intpageftline = Convert.ToInt32(GetlasrerSectionLine(dtprintheader.Rows[0]["PPH_PageFooter"].ToString()));

            // PPH_NoOfRows overrides the detail line count; 0 derives it from the detail height
            // and the tallest detail font.
            if (Convert.ToInt32(dtprintheader.Rows[0]["PPH_NoOfRows"].ToString()) == 0)
            {
                Intdtline = Convert.ToInt32(GetlasrerSectionLine(dtprintheader.Rows[0]["PPH_PageDetail"].ToString(), dtprintdtdetails));
            }
            else
            {
                Intdtline = Convert.ToInt32(dtprintheader.Rows[0]["PPH_NoOfRows"].ToString());
            }

            IntPaperModel = Convert.ToInt32(dtprintheader.Rows[0]["PPH_PaperModel"].ToString());

            /******************************* find the total Pages to be printed*************************************/
            int totrowcnt = 0;
            // Total lines to print: every item row, one title line per non-empty extra set, and
            // every wrapped line. Example: 30 sales rows, 4 returns and 3 wrapped lines give 30 +
            // 5 + 3 = 38.
            if (dtsalesdetails != null && dtsalesdetails.Rows.Count > 0)
            {
                totrowcnt += dtsalesdetails.Rows.Count;
            }
            if (dtRtndetails != null && dtRtndetails.Rows.Count > 0)
            {
                totrowcnt = totrowcnt + dtRtndetails.Rows.Count;
                totrowcnt++;
            }
            if (dtExpRtndetails != null && dtExpRtndetails.Rows.Count > 0)
            {
                totrowcnt = totrowcnt + dtExpRtndetails.Rows.Count;
                totrowcnt++;
            }
            if (dtReplacementdetails != null && dtReplacementdetails.Rows.Count > 0)
            {
                totrowcnt = totrowcnt + dtReplacementdetails.Rows.Count;
                totrowcnt++;
            }
            if (dtDCdetails != null && dtDCdetails.Rows.Count > 0)
            {
                totrowcnt = totrowcnt + dtDCdetails.Rows.Count;
                totrowcnt++;
            }
            if (dtOrderdetails != null && dtOrderdetails.Rows.Count > 0)
            {
                totrowcnt = totrowcnt + dtOrderdetails.Rows.Count;
                totrowcnt++;
            }


            totrowcnt = totrowcnt + IntSalesworddrop + IntDcworddrop + IntRtnworddrop + IntReplaceworddrop + IntExpRtnworddrop + IntOrderworddrop;
            int intdtlinecnt = Intdtline;

            // The page count is worked out only when the lines exceed one page's detail area;
            // otherwise it is 1.
            if (totrowcnt > intdtlinecnt)
            {
                // Paper model 0 simulates the layout section by section with Gettotalpage, which
                // adds a page each time the detail area fills. Each call gets the rows of the
                // later sections, so only the last non-empty section counts the final partly
                // filled page.
                if ((IntPaperModel == 0))
                {
                    try
                    {
                        IntTotalPage = 0;
                        linenochk = 0;
                        /* Sales claculation */

                        int IntRtnCnt = IntDcRowCount + IntRtnRowCount + IntReplaceRowCount + IntExpRntRowCount + IntOrderRowCount;
                        Gettotalpage(dtsalesdetails, "", IntRtnCnt, IntSalesworddrop);
                        /*Delivery Chalan calculation*/
                        IntRtnCnt = IntRtnRowCount + IntReplaceRowCount + IntExpRntRowCount + IntOrderRowCount;
                        if (dtDCdetails != null && dtDCdetails.Rows.Count > 0)
                        {
                            intworddroprowcnt = 0;
                            intPrintedworddrop = 0;
                            intPrintedRecord = 0;
                            introwcnt = 0;
                            Gettotalpage(dtDCdetails, StrDcTitle, IntRtnCnt, IntDcworddrop);
                            Strprintsec = "DC";
                        }

                        /* Sales return calculation*/
                        IntRtnCnt = IntReplaceRowCount + IntExpRntRowCount + IntOrderRowCount;
                        if (dtRtndetails != null && dtRtndetails.Rows.Count > 0)
                        {
                            intworddroprowcnt = 0;
                            intPrintedworddrop = 0;
                            intPrintedRecord = 0;
                            introwcnt = 0;
                            Gettotalpage(dtRtndetails, StrSRTitle, IntRtnCnt, IntRtnworddrop);
                            Strprintsec = "SR";
                        }
                        IntRtnCnt = IntReplaceRowCount + IntOrderRowCount;
                        /* Expiry return calculation*/
                        if (dtExpRtndetails != null && dtExpRtndetails.Rows.Count > 0)
                        {
                            intworddroprowcnt = 0;
                            intPrintedworddrop = 0;
                            intPrintedRecord = 0;
                            introwcnt = 0;
                            Gettotalpage(dtExpRtndetails, StrExpRtnTitle, IntRtnCnt, IntExpRtnworddrop);
                            Strprintsec = "ESR";
                        }
                        IntRtnCnt = IntOrderRowCount;
                        /* Exchange calculation*/
                        if (dtReplacementdetails != null && dtReplacementdetails.Rows.Count > 0)
                        {
                            intworddroprowcnt = 0;
                            intPrintedworddrop = 0;
                            intPrintedRecord = 0;
                            introwcnt = 0;
                            Gettotalpage(dtReplacementdetails, StrExpTitle, IntRtnCnt, IntReplaceworddrop);
                            Strprintsec = "EX";
                        }

                        IntRtnCnt = 0;
                        /* Order calculation*/
                        if (dtOrderdetails != null && dtOrderdetails.Rows.Count > 0)
                        {
                            intworddroprowcnt = 0;
                            intPrintedworddrop = 0;
                            intPrintedRecord = 0;
                            introwcnt = 0;
                            Gettotalpage(dtOrderdetails, StrOrderTitle, IntRtnCnt, IntOrderworddrop);
                            Strprintsec = "ORD";
                        }
                        // The simulation moves the shared resume counters, so they are cleared
                        // before real printing starts.
                        introwcnt = 0;
                        intworddroprowcnt = 0;
                        intPrintedRecord = 0;
                        intPrintedworddrop = 0;
                        linenochk = 0;
                    }
                    catch
                    {
                        // If the simulation throws, an estimate is used: each page holds detail
                        // plus footer lines, and any remainder adds pages per detail area.
                        // Example: 50 lines with 20 detail and 5 footer lines give 2 pages and no
                        // remainder, so 2.
                        IntTotalPage = (totrowcnt) / (intdtlinecnt + Intftline);
                        IntTotalPage = IntTotalPage + ((totrowcnt) % (intdtlinecnt + Intftline) / intdtlinecnt);
                        IntTotalPage = IntTotalPage + ((totrowcnt) % (intdtlinecnt + Intftline) % intdtlinecnt == 0 ? 0 : 1);
                    }
                }
                else
                {
                    // Other paper models divide the lines by the detail area and round up: 45
                    // lines over 20 give 3 pages.
                    IntTotalPage = totrowcnt / intdtlinecnt;
                    IntTotalPage = IntTotalPage + (totrowcnt % intdtlinecnt == 0 ? 0 : 1);
                    return;
                }
            }
            else
            {
                IntTotalPage = 1;
            }
        }
        /// <summary>
        /// Walks the rows as SubLaserPageDetail would, without drawing, and adds to IntTotalPage
        /// each time the detail area fills. It uses the same fit test as PrintNextpageVaidate for
        /// paper model 0. After each page it restarts itself from the next row.
        /// </summary>
        private void Gettotalpage(DataTable dtsales, string StrHeader = "", int IntRtnCnt = 0, int worddrop = 0, int nextdetailcnt = 0)
        {
            int intCurWorddroprowcnt = 0;
            int intlinenowordrop = 0;
            DataTable dtcontrol = new DataTable();
            // One layout line per distinct detail Y, so each item takes that many lines plus any
            // wrapped lines.
            dtcontrol = dtprintdtdetails.DefaultView.ToTable(true, new string[] { "PPD_Ypos" });
            // A section title takes one line.
            if (StrHeader != "")
            {
                linenochk++;
            }
            for (int k = introwcnt; k < dtsales.Rows.Count; k++)
            {
                intPrintedRecord++;
                DataRow rowsales = dtsales.Rows[k];
                foreach (DataRow rowdetailype in dtcontrol.Rows)
                {
                    intCurWorddroprowcnt = 0;
                    DataRow[] result1 = dtprintdtdetails.Select("PPD_WordDrop=1 and PPD_Ypos=" + rowdetailype[0]);
                    foreach (DataRow row1 in result1)
                    {
                        string StrPDText = "";
                        if (row1["PPD_FieldType"].ToString() == "Field")
                        {
                            StrPDText = rowsales[row1["PPD_FieldName"].ToString()].ToString();
                        }
                        else
                        {
                            StrPDText = row1["PPD_FieldText"].ToString();
                        }

                        string[] strvalue = subWordDrop(StrPDText, int.Parse(row1["PPD_textlengh"].ToString()));
                        for (int i = 0; i < strvalue.Length; i++)
                        {
                            if (strvalue[i] != null && strvalue[i].ToString().Trim() != "")
                            {
                                // Piece 0 shares the field's line. The first wrapped piece on a
                                // layout line adds a line; after that only pieces past the second
                                // do. So two fields that each wrap into two pieces add one line,
                                // not two.
                                if (i != 0)
                                {
                                    if (i > intCurWorddroprowcnt)
                                    {
                                        linenochk++;
                                        intPrintedworddrop++;
                                        intlinenowordrop++;
                                    }
                                    if (intCurWorddroprowcnt == 0)
                                        intCurWorddroprowcnt++;
                                }
                            }
                        }
                    }
                    linenochk++;
                    int tobeaddedline = 0;
                    int intstrHeader = 0;
                    if (StrHeader != "")
                    {
                        intstrHeader = 1;
                    }
                    // Allowance past Intdtline. The paper footer prints only on the last page, so
                    // while at least Intftline lines remain its lines can hold rows. After the
                    // first page the paper header's lines are free as well. Example: Intdtline 20,
                    // Intftline 5 and Inthedline 8 allow 25 lines on page 1 and 33 later.
                    if (((dtsales.Rows.Count + worddrop + IntRtnCnt + intstrHeader) - (intPrintedworddrop + intPrintedRecord)) >= Intftline)
                    {
                        tobeaddedline = Intftline;
                    }

                    if ((introwcnt + intworddroprowcnt) != 0)
                    {
                        tobeaddedline = tobeaddedline + Inthedline;
                    }
                    if (linenochk > (Intdtline + tobeaddedline))
                    {
                        // No break when this was the last row of this section and of all later
                        // ones.
                        if ((dtsales.Rows.Count + IntRtnCnt + worddrop) != (intPrintedRecord + intPrintedworddrop))
                        {
                            IntTotalPage++;
                            introwcnt = k + 1;
                            linenochk = 0;
                            intworddroprowcnt = intlinenowordrop + 1;
                            // The recursion restarts the loop at the next row with an empty line
                            // count.
                            Gettotalpage(dtsales, StrHeader, IntRtnCnt, worddrop);
                            return;
                        }

                    }
                }
            }
            // The partly filled last page counts only for the final section; earlier sections
            // leave their lines in linenochk for the next one.
            if (IntRtnCnt == 0 && linenochk > 0)
            {
                IntTotalPage++;
            }
        }
        /// <summary>
        /// Estimates the height of all items on a single page for paper model 2. It sums the
        /// tallest line of each detail band and multiplies by the number of items, titles and
        /// wrapped lines. Example: bands of 17 and 20 with 12 items give 37 x 12 = 444. It reloads
        /// the data through SubDataLoad and sets Lgraph for measuring.
        /// </summary>
        public float getdetailheight(Graphics g, int IntProfile, int IntSeqno, string strprntfor, int intcompanyid, string tranyear, string FrmDate, string Tdate)
        {
            companyid = intcompanyid;
            StrTranYear = tranyear;
            Lgraph = g;
            SubDataLoad(IntSeqno, strprntfor, IntProfile, FrmDate, Tdate);
            float vheight = 0;

            float distinctyposs = float.Parse(dtprintdtdetails.Compute("min([PPD_YPos])", "").ToString());
            DataTable dtcontrol = new DataTable();
            dtcontrol = dtprintdtdetails.DefaultView.ToTable(true, new string[] { "PPD_Ypos" });

            float totalheight = 0;
            foreach (DataRow rowdetailype in dtcontrol.Rows)
            {
                // For each distinct Y, the row with the largest font sets that band's height.
                distinctyposs = float.Parse(dtprintdtdetails.Compute("max([PPD_FontSize])", "PPD_Ypos=" + rowdetailype[0]).ToString());
                DataRow[] result1 = dtprintdtdetails.Select("PPD_Ypos =" + rowdetailype[0] + "  and PPD_FontSize= " + distinctyposs);
                
                if (result1 != null)
                {
                    
                    Font curfnt = new Font(result1[0]["PPD_FontName"].ToString(), float.Parse(result1[0]["PPD_FontSize"].ToString()) == 0 ? 10 : float.Parse(result1[0]["PPD_FontSize"].ToString()));
                
                    int curheihg = int.Parse(CurrentY("test", curfnt).ToString());
                    totalheight += curheihg;
                }
            }

            int printitemcount = 0;
            // Items plus one title per non-empty extra set, then the wrapped lines of every set.
            printitemcount = (dtsalesdetails == null ? 0 : dtsalesdetails.Rows.Count) + (dtDCdetails != null && dtDCdetails.Rows.Count > 0 ? dtDCdetails.Rows.Count + 1 : 0) + (dtRtndetails != null && dtRtndetails.Rows.Count > 0 ? dtRtndetails.Rows.Count + 1 : 0) + (dtReplacementdetails != null && dtReplacementdetails.Rows.Count > 0 ? dtReplacementdetails.Rows.Count + 1 : 0) + (dtExpRtndetails != null && dtExpRtndetails.Rows.Count > 0 ? dtExpRtndetails.Rows.Count + 1 : 0) + (dtOrderdetails != null && dtOrderdetails.Rows.Count > 0 ? dtOrderdetails.Rows.Count + 1 : 0);
            printitemcount = printitemcount + IntSalesworddrop + IntRtnworddrop + IntReplaceworddrop + IntDcworddrop + IntExpRtnworddrop + IntOrderworddrop;
            vheight = totalheight * printitemcount;
            return vheight;
        }

        /// <summary>
        /// Counts the extra lines wrapped fields add over the rows from introwcnt on; a null table
        /// counts 0. Fields missing from the table count as empty text. It follows the same piece
        /// rule as the drawing code.
        /// </summary>
        private int getworddroplinecount(DataTable dtsales)
        {
            if (dtsales == null)
            {
                return 0;
            }
            int intdropcnt = 0;
            int intCurWorddroprowcnt = 0;
            DataTable dtcontrol = new DataTable();
            dtcontrol = dtprintdtdetails.DefaultView.ToTable(true, new string[] { "PPD_Ypos" });
            for (int k = introwcnt; k < dtsales.Rows.Count; k++)
            {
                DataRow rowsales = dtsales.Rows[k];
                // Here the wrap marker resets once per item row.
                intCurWorddroprowcnt = 0;
                foreach (DataRow rowdetailype in dtcontrol.Rows)
                {
                    DataRow[] result1 = dtprintdtdetails.Select("PPD_WordDrop=1 and PPD_Ypos=" + rowdetailype[0]);
                    foreach (DataRow row1 in result1)
                    {
                        string StrPDText = "";
                        if (row1["PPD_FieldType"].ToString() == "Field")
                        {
                            if (rowsales.Table.Columns.Contains(row1["PPD_FieldName"].ToString()))
                            {
                                StrPDText = rowsales[row1["PPD_FieldName"].ToString()].ToString();
                            }
                        }
                        else
                        {
                            StrPDText = row1["PPD_FieldText"].ToString();
                        }

                        string[] strvalue = subWordDrop(StrPDText, int.Parse(row1["PPD_textlengh"].ToString()));
                        for (int i = 0; i < strvalue.Length; i++)
                        {
                            if (strvalue[i] != null && strvalue[i].ToString().Trim() != "")
                            {
                                if (i != 0)
                                {
                                    if (i > intCurWorddroprowcnt)
                                    {
                                        intdropcnt++;
                                    }
                                    if (intCurWorddroprowcnt == 0)
                                        intCurWorddroprowcnt++;
                                }
                            }
                        }
                    }
                }
            }
            return intdropcnt;
        }
        #endregion
        #region Common Time Printing Function
        /********************************************************************************Laser Printer Function*********************************************************************/
        public void SubLaserprint(Graphics g, int IntProfile, int IntSeqno, PrintPageEventArgs e, string strprntfor, int NoofCopy, int intcompanyid, string tranyear, string FrmDate, string Tdate, bool dataload = true, int frompage = 0, int topage = 0)
        {
            // BlnHasmore false means a new job; true means resume where the last page stopped.
            if (!BlnHasmore)
            {
                transState = e.Graphics.Save();
                StrPrintMode = "L";
                Blndotmatrix = false;
                BlnPrintDtl = false;
                companyid = intcompanyid;
                StrTranYear = tranyear;
                Frompage = frompage;
                Topage = topage;
                // dataload false reuses the tables already loaded.
                if (dataload)
                {
                    SubDataLoad(IntSeqno, strprntfor, IntProfile, FrmDate, Tdate);
                }
                IntNoofCopy = NoofCopy;
                Lgraph = g;
                Strprintsec = "";
                if (dtsalesHeader.Rows.Count == 0)
                    return;
                Font fnt = new Font("Arial", 9);
                mmlaservalue = int.Parse(CurrentY("test", fnt).ToString());
                IntpageNo = 1;
                IntlastYpos = 0;
                // Page-start boxes (all but the footer ones) are drawn before the header text.
                SubDrawbox(IntProfile, false,true);
                SubLaserfooter(dtprintheddetails, 1);
                SubLaserfooter(dtprintAckDetails,6);
                linenochk = 0;
                CutYpos = 0;
                introwcnt = 0;
                intPrintedRecord = 0;
                intPrintedworddrop = 0;
                intworddroprowcnt = 0;
                intSnocnt = 0;
                if (dtsalesdetails != null && dtsalesdetails.Rows.Count > 0)
                {
                    SubLaserPageDetail(e, dtsalesdetails, "", IntSalesworddrop, IntRtnRowCount + IntDcRowCount + IntReplaceRowCount + IntExpRntRowCount + IntOrderRowCount);
                }
                
                // Each later section runs only if the one before finished. Once a break sets
                // BlnHasmore, the rest wait for the next event.
                if (!BlnHasmore &&(dtDCdetails != null && dtDCdetails.Rows.Count > 0))
                {
                    intSnocnt = 0;
                    intworddroprowcnt = 0;
                    intPrintedworddrop = 0;
                    intPrintedRecord = 0; 
                    introwcnt = 0;
                    SubLaserPageDetail(e, dtDCdetails, StrDcTitle, IntDcworddrop, IntRtnRowCount + IntExpRntRowCount + IntReplaceRowCount + IntOrderRowCount);
                    Strprintsec = "DC";
                }
                if (!BlnHasmore && (dtRtndetails != null && dtRtndetails.Rows.Count > 0))
                {
                    intSnocnt = 0;
                    intworddroprowcnt = 0;
                    intPrintedworddrop = 0;
                    intPrintedRecord = 0;
                    introwcnt = 0;
                    SubLaserPageDetail(e, dtRtndetails, StrSRTitle, IntRtnworddrop, IntReplaceRowCount + IntExpRntRowCount + IntOrderRowCount);
                    Strprintsec = "SR";
                }
                if (!BlnHasmore && (dtExpRtndetails != null && dtExpRtndetails.Rows.Count > 0))
                {
                    intSnocnt = 0;
                    intworddroprowcnt = 0;
                    intPrintedworddrop = 0;
                    intPrintedRecord = 0;
                    introwcnt = 0;
                    SubLaserPageDetail(e, dtExpRtndetails, StrExpRtnTitle, IntExpRtnworddrop, IntReplaceRowCount + IntOrderRowCount);
                    Strprintsec = "ESR";
                }
                if (!BlnHasmore && (dtReplacementdetails != null && dtReplacementdetails.Rows.Count > 0))
                {
                    intSnocnt = 0;
                    intworddroprowcnt = 0;
                    intPrintedworddrop = 0;
                    intPrintedRecord = 0;
                    introwcnt = 0;
                    SubLaserPageDetail(e, dtReplacementdetails, StrExpTitle, IntReplaceworddrop, IntOrderRowCount);
                    Strprintsec = "EX";
                }
                if (!BlnHasmore && (dtOrderdetails != null && dtOrderdetails.Rows.Count > 0))
                {
                    intSnocnt = 0;
                    intworddroprowcnt = 0;
                    intPrintedworddrop = 0;
                    intPrintedRecord = 0;
                    introwcnt = 0;
                    SubLaserPageDetail(e, dtOrderdetails, StrOrderTitle, IntOrderworddrop, 0);
                    Strprintsec = "ORD";
                }
                if (!BlnPrintDtl)
                {
                    SubLaserfooter(dtprintPageheddetails, 4);
                }
                if (!BlnHasmore)
                {
                    if (IntPaperModel != 2)
                    {
                        SubLaserfooter(dtprintftdetails, 3);
                    }
                    else
                    {
                        SubLaserfooter(dtprintftdetails, 3, 0, 0, true, CutYpos);
                    }
                }
               
                // Footer boxes and the summary appear only on the final page.
                if (!BlnHasmore)
                {
                    SubDrawbox(IntProfile, false, false);
                }
                // false means no upward shift, since the first page keeps its paper header.
                SubDrawline(IntProfile, false);

                if (dtprintSummaryDetails != null && dtprintSummaryDetails.Rows.Count > 0 && !BlnHasmore)
                {
                    SubSummaryDataPrint(IntProfile, strprntfor);
                }
            }
            else
            {
                // Continuation page: the layout restarts at the top, and boxes shift up by the
                // paper header height because later pages do not print it.
                BlnHasmore = false;
                linenochk = 0;
                IntlastYpos = 0;
                IntpageNo++;
                StrPrintMode = "L";
                Lgraph = g;
                SubDrawbox(IntProfile, true);
                // Strprintsec moves through "", DC, SR, ESR, EX and ORD. A section that finishes
                // resets the row counters and hands over to the next, so one page can hold the end
                // of one section and the start of another.
                if (Strprintsec == "")
                {
                    SubLaserPageDetail(e, dtsalesdetails, "", IntSalesworddrop, IntRtnRowCount + IntDcRowCount + IntReplaceRowCount + IntExpRntRowCount + IntOrderRowCount);
                    if (!BlnHasmore)
                    {
                        Strprintsec = "DC";
                        intworddroprowcnt = 0;
                        intPrintedworddrop = 0;
                        intPrintedRecord = 0; 
                        introwcnt = 0;
                        intSnocnt = 0;
                    }

                }
                if (Strprintsec == "DC" && !BlnHasmore)
                {
                    if (dtDCdetails != null && dtDCdetails.Rows.Count> 0)
                    {
                        SubLaserPageDetail(e, dtDCdetails, StrDcTitle, IntDcworddrop, IntRtnRowCount + IntReplaceRowCount + IntExpRntRowCount + IntOrderRowCount);
                    }
                    if (!BlnHasmore)
                    {
                        Strprintsec = "SR";
                        intworddroprowcnt = 0;
                        intPrintedworddrop = 0;
                        intPrintedworddrop = 0;
                        intPrintedRecord = 0; 
                        introwcnt = 0;
                        intSnocnt = 0;
                    }
                }
                if (Strprintsec == "SR" && !BlnHasmore)
                {
                    if ((dtRtndetails != null && dtRtndetails.Rows.Count > 0))
                    {
                        SubLaserPageDetail(e, dtRtndetails, StrSRTitle, IntRtnworddrop, IntReplaceRowCount + IntExpRntRowCount + IntOrderRowCount);
                        Strprintsec = "SR";
                    }
                    if (!BlnHasmore)
                    {
                        Strprintsec = "ESR";
                        intworddroprowcnt = 0;
                        intPrintedworddrop = 0;
                        intPrintedRecord = 0; 
                        introwcnt = 0;
                        intSnocnt = 0;
                    }
                }
                if (Strprintsec == "ESR" && !BlnHasmore)
                {
                    if ((dtExpRtndetails != null && dtExpRtndetails.Rows.Count > 0))
                    {
                        SubLaserPageDetail(e, dtExpRtndetails, StrExpRtnTitle, IntExpRtnworddrop, IntReplaceRowCount + IntOrderRowCount);
                        Strprintsec = "ESR";
                    }
                    if (!BlnHasmore)
                    {
                        Strprintsec = "EX";
                        intworddroprowcnt = 0;
                        intPrintedworddrop = 0;
                        intPrintedRecord = 0; 
                        introwcnt = 0;
                        intSnocnt = 0;
                    }
                }

                if (Strprintsec == "EX" && !BlnHasmore)
                {
                    if ((dtReplacementdetails != null && dtReplacementdetails.Rows.Count > 0))
                    {
                        SubLaserPageDetail(e, dtReplacementdetails, StrExpTitle, IntReplaceworddrop, IntOrderRowCount);
                        Strprintsec = "EX";
                    }
                    if (!BlnHasmore)
                    {
                        Strprintsec = "ORD";
                        intworddroprowcnt = 0;
                        intPrintedworddrop = 0;
                        intPrintedRecord = 0; 
                        introwcnt = 0;
                        intSnocnt = 0;
                    }
                }
                if (Strprintsec == "ORD" && !BlnHasmore && (dtOrderdetails != null && dtOrderdetails.Rows.Count > 0))
                {
                    SubLaserPageDetail(e, dtOrderdetails, StrOrderTitle, IntOrderworddrop, 0);
                    Strprintsec = "ORD";
                }

                if (!BlnHasmore)
                {
                    if (IntPaperModel != 2)
                    {
                        SubLaserfooter(dtprintftdetails, 3);
                    }
                    else
                    {
                        SubLaserfooter(dtprintftdetails, 3, 0, 0, true, CutYpos);
                    }
                }
                if (!BlnHasmore)
                {
                    SubDrawbox(IntProfile, false, false);
                }
                // true shifts the line positions up, as the boxes were.
                SubDrawline(IntProfile, true);
                if (dtprintSummaryDetails != null && dtprintSummaryDetails.Rows.Count > 0 && !BlnHasmore)
                {
                    SubSummaryDataPrint(IntProfile, strprntfor);
                }
            }

            // A page before Frompage was laid out without drawing. While more pages follow, the
            // handler calls itself to lay out the next page into the same event, so the printer
            // never receives blank pages.
            if (!FromPageValidate() && BlnHasmore)
            {
                e.HasMorePages = false;
                e.Graphics.Restore(transState);
                SubLaserprint(g, IntProfile, IntSeqno, e, strprntfor, NoofCopy, intcompanyid, tranyear, FrmDate, Tdate, dataload, frompage, topage);
            }
            // Looks one page ahead. If the next page passes Topage, printing stops here; otherwise
            // the number is put back, because the next event adds it again.
            IntpageNo++;
            if (!ToPageValidate())
            {
                e.HasMorePages = false;
                BlnHasmore = false;
                return;
            }
            IntpageNo--;

        }
        /// <summary>
        /// Draws a non-detail section (headers, footers, acknowledgement) from the bill header row.
        /// Each layout row is a field value, page number, total pages, copy label or fixed text,
        /// and can be hidden when zero or empty. It is placed at its own Y or shifted by the
        /// arguments.
        /// </summary>
        public void SubLaserfooter(DataTable Dtprintdetail, int PrntSection, float lessypos = 0, float addypos = 0, bool Blndefaultypos = true, float curypos = 0)
        {
            string Strtxtdata = "";
            float minypos = 0;
            foreach (DataRow row in Dtprintdetail.Rows)
            {
                if (row["PPD_FieldType"].ToString() == "Field")
                {
                    // Copy label: copy 2 of "Original,Duplicate,Triplicate" prints Duplicate.
                    if (row["PPD_FieldName"].ToString() == "PrintCopyDesc" && strCopydesc != "")
                    {
                        string[] strcpydesc = strCopydesc.Split(',');
                        if (strcpydesc.Length >= IntNoofCopy)
                        {
                            if (IntNoofCopy > 0)
                            {
                                Strtxtdata = strcpydesc[IntNoofCopy - 1];
                            }
                        }
                    }
                    else if (row["PPD_FieldName"].ToString() == "PageNo")
                    {
                        Strtxtdata = IntpageNo.ToString();
                    }
                    else if (row["PPD_FieldName"].ToString() == "TotalPageNo")
                    {
                        Strtxtdata = IntTotalPage.ToString();
                    }
                    else if (row["PPD_Skipprnt"].ToString() != "0")
                    {
                        if (IsNumeric(dtsalesHeader.Rows[0][row["PPD_FieldName"].ToString()].ToString()))
                        {                            
                            if(CommonUtil.ConvertToDecimal(dtsalesHeader.Rows[0][row["PPD_FieldName"].ToString()].ToString()) != 0)
                            {
                                Strtxtdata = dtsalesHeader.Rows[0][row["PPD_FieldName"].ToString()].ToString();
                            }
                            else
                            {
                                Strtxtdata = "";
                            }
                        }
                        else
                        {
                            if (dtsalesHeader.Rows[0][row["PPD_FieldName"].ToString()].ToString() != "")
                            {
                                Strtxtdata = dtsalesHeader.Rows[0][row["PPD_FieldName"].ToString()].ToString();
                            }
                            else
                            {
                                Strtxtdata = "";
                            }
                        }
                    }
                    else
                    {
                        Strtxtdata = dtsalesHeader.Rows[0][row["PPD_FieldName"].ToString()].ToString();
                    }
                }
                else if (row["PPD_Skipprnt"].ToString() != "0" && dtsalesHeader.Columns.Contains(row["PPD_Skipprnt"].ToString()))
                {
                    if (CommonUtil.ConvertToDecimal(dtsalesHeader.Rows[0][row["PPD_Skipprnt"].ToString()].ToString()) != 0)
                    {
                        Strtxtdata = row["PPD_FieldText"].ToString();
                    }
                    else
                    {
                        Strtxtdata = "";
                    }
                }
                else
                {
                    Strtxtdata = row["PPD_FieldText"].ToString();
                }
                float printypos = 0;
                // With Blndefaultypos false the rows stack from curypos, and CutYpos advances by
                // each row's line height.
                if (!Blndefaultypos)
                {
                    printypos = curypos;
                }
                else
                {
                    printypos = float.Parse(row["PPD_YPos"].ToString());
                }
                // Paper model 2 moves the whole footer so its topmost row sits at curypos.
                // Example: footer rows at 500 and 520 with curypos 300 give an offset of 200, so
                // they print at 300 and 320.
                if (IntPaperModel == 2 && PrntSection == 3 && minypos == 0)
                {
                    float distinctyposs = float.Parse(Dtprintdetail.Compute("min([PPD_YPos])", "").ToString());
                    minypos = distinctyposs - curypos;
                }


                if (IntPaperModel == 2)
                {
                    printypos = float.Parse(row["PPD_YPos"].ToString()) - minypos;
                }

                if (lessypos != 0)
                {
                    printypos = printypos - lessypos;
                }
                if (addypos != 0)
                {
                    printypos = printypos + addypos;
                }
                // Paper model 0 prints the page footer 10 units below the last detail Y passed in,
                // rather than at its stored Y.
                if (IntPaperModel == 0 && PrntSection == 5)
                {
                    printypos = curypos + 10;
                }

                // Wrapped text splits at a literal backslash-n in the text when present, otherwise
                // by subWordDrop at PPD_textlengh. Each piece after the first goes one line height
                // lower.
                if (row["PPD_WordDrop"].ToString() == "1")
                {
                    int curheihg = CurrentY("Test", GetFontStyle(row));

                    string[] Strarr = null;
                    if(Strtxtdata.Contains("\\n"))
                    {
                        Strarr = Strtxtdata.Split(new string[] { "\\n" }, StringSplitOptions.None);
                    }
                    else
                    {
                        Strarr = subWordDrop(Strtxtdata, int.Parse(row["PPD_textlengh"].ToString()));
                    }
                    
                    for (int i = 0; i < Strarr.Length; i++)
                    {
                        if (Strarr[i] != null && Strarr[i].ToString().Trim() != "")
                        {
                            if (i != 0)
                            {
                                printypos = printypos + curheihg;
                            }
                            DrawString(Strarr[i].ToString(), row, float.Parse(row["PPD_Xpos"].ToString()), printypos);
                        }
                    }
                }
                else
                {
                    DrawString(Strtxtdata, row, float.Parse(row["PPD_Xpos"].ToString()), printypos);
                }
                // Only stacked sections move the shared cursor; fixed-position sections leave
                // CutYpos alone.
                if (!Blndefaultypos)
                {
                    int curheihg = CurrentY("Test", GetFontStyle(row));
                    CutYpos += curheihg;
                }
            }
        }

        /// <summary>
        /// Decides whether the detail area is full and, if so, ends the page. Laser sets
        /// HasMorePages and returns, so the next event resumes. PDF and Windows dot matrix end the
        /// page at once and call SubLaserPageDetail again for the rest, so true means the caller
        /// must stop its own loop. tobeaddedline reserves extra lines, 2 for a title and its first
        /// row.
        /// </summary>
        public bool PrintNextpageVaidate(PrintPageEventArgs e, DataTable dtsales, string StrHeader, int tobeaddedline = 0, int worddrop = 0, int Nextdetailcnt = 0, int curprintline = -1, int curprintdrop = 0)
        {
            // Paper model 1 breaks at a fixed line count, but only while rows of this or later
            // sections remain.
            if (IntPaperModel == 1)
            {
                if ((linenochk + tobeaddedline) >= Intdtline)
                {
                    IntlastYpos = CutYpos;
                    SubLaserfooter(dtprintPageftdetails, 5);
                    // Laser ends the page here; the next PrintPage event resumes from introwcnt.
                    if ((StrPrintMode=="L") && (intPrintedRecord != (dtsales.Rows.Count + Nextdetailcnt)))
                    {
                        e.HasMorePages = true;
                        BlnHasmore = true;
                        return true;
                    }
                    else if ((StrPrintMode == "WD") && (intPrintedRecord != (dtsales.Rows.Count + Nextdetailcnt)))
                    {
                        // curprintline is the zero-based row just printed (-1 for the section
                        // title check, before any row). Printing resumes from the row after it.
                        if(curprintline >= 0)
                        {
                            introwcnt = curprintline + 1;
                        }
                        if(curprintdrop > 0)
                        {
                            intworddroprowcnt = curprintdrop + 1;
                        }
                        BlnHasmore = true;
                        subline();
                        // Pages before Frompage get no new sheet from the driver, so skipped pages
                        // leave no blank paper.
                        if (FromPageValidate())
                        {
                            DotMatrix.VBWinPrint.newPage();
                        }                        
                        IntpageNo++;
                        // Past Topage it returns true with BlnHasmore still set, which stops the
                        // callers.
                        if (!ToPageValidate())
                        {
                            return true;
                        }
                        BlnHasmore = false;
                        linenochk = 0;
                        SubLaserPageDetail(e, dtsales, StrHeader, worddrop, Nextdetailcnt);
                        return true;
                    }
                    else if ((StrPrintMode == "P") && (intPrintedRecord != (dtsales.Rows.Count + Nextdetailcnt)))
                    {
                        if (curprintline >= 0)
                        {
                            introwcnt = curprintline + 1;
                        }
                        if (curprintdrop > 0)
                        {
                            intworddroprowcnt = curprintdrop + 1;
                        }
                        BlnHasmore = true;
                        subline();
                        IntpageNo++;
                        // PDF always gets the new page; draw calls themselves skip pages before
                        // Frompage.
                        pdfAddNewpage();
                        BlnHasmore = false;
                        linenochk = 0;
                        SubLaserPageDetail(e, dtsales, StrHeader, worddrop, Nextdetailcnt);
                        return true;
                    }
                }
            }
            else if (IntPaperModel == 0)
            {
                /* Page changing vadilation when paper model is 0*/
                int tobebeaddline = 0;
                // Paper model 0 uses the same allowance as Gettotalpage: footer lines while at
                // least Intftline lines remain, and header lines after the first page of the first
                // section.
                int intstrHeader = 0;
                if (!string.IsNullOrEmpty(StrHeader))
                {
                    intstrHeader = 1;
                }
                if (((dtsales.Rows.Count + Nextdetailcnt + worddrop + intstrHeader) - (intPrintedRecord + intPrintedworddrop)) >= Intftline)
                {
                    tobebeaddline = Intftline;
                }

                if ((introwcnt + intworddroprowcnt) != 0)
                {
                    tobebeaddline = tobebeaddline + Inthedline;
                }

                // Breaks only if the lines exceed the allowance and not every row of this and
                // later sections has printed.
                if ((linenochk + tobeaddedline) > (Intdtline + tobebeaddline) && (((dtsales.Rows.Count + Nextdetailcnt + worddrop) != (intPrintedRecord + intPrintedworddrop))))
                {
                    IntlastYpos = CutYpos;
                    // The page footer goes just below the last detail row.
                    SubLaserfooter(dtprintPageftdetails, 5, 0, 0, true, IntlastYpos);
                    if (StrPrintMode == "L")
                    {
                        e.HasMorePages = true;
                        BlnHasmore = true;
                        return true;
                    }
                    else if (StrPrintMode == "WD")
                    {
                        if (curprintline >= 0)
                        {
                            introwcnt = curprintline + 1;
                        }
                        if (curprintdrop > 0)
                        {
                            intworddroprowcnt = curprintdrop + 1;
                        }
                        BlnHasmore = true;

                        subline();
                        if (FromPageValidate())
                        {
                            DotMatrix.VBWinPrint.newPage();
                        }
                        IntpageNo++;
                        if (!ToPageValidate())
                        {
                            return true;
                        }
                        BlnHasmore=false;
                        linenochk = 0;
                        SubLaserPageDetail(e, dtsales, StrHeader, worddrop, Nextdetailcnt);
                        return true;
                    }
                    else if (StrPrintMode == "P")
                    {
                        if (curprintline >= 0)
                        {
                            introwcnt = curprintline + 1;
                        }
                        if (curprintdrop > 0)
                        {
                            intworddroprowcnt = curprintdrop + 1;
                        }
                        BlnHasmore = true;
                        subline();
                        IntpageNo++;
                        pdfAddNewpage();
                        BlnHasmore = false;
                        linenochk = 0;
                        SubLaserPageDetail(e, dtsales, StrHeader, worddrop, Nextdetailcnt);
                        return true;
                    }
                }
                else
                {
                    // A laser page that still has room clears HasMorePages, so the event ends
                    // after this page unless a later check sets it again.
                    if (StrPrintMode == "L")
                    {
                        e.HasMorePages = false;
                        BlnHasmore = false;
                    }
                }
            }
            // Paper model 2 reaches here and never breaks the page.
            return false;
        }
        /// <summary>
        /// Draws one section's item rows from introwcnt on, moving CutYpos down one layout band at
        /// a time. It checks for a page break after each band; on a break it stores the next row in
        /// introwcnt and returns. It also writes a running Sno into every item row.
        /// </summary>
        public void SubLaserPageDetail(PrintPageEventArgs e, DataTable dtsales, string StrHeader, int worddrop, int Nextdetailcnt)
        {
            int intCurWorddroprowcnt = 0;
            int intlinenowordrop = 0;
            float cur_y_plus = 0;
            float cur_worddrop_plus = 0;
            float cur_worddrop_ypos = 0;
            bool blnprodname = false;
            if (dtprintdtdetails.Rows.Count == 0)
            {
                return;
            }
            BlnPrintDtl = true;
            int ilaserdtlinecount = 0;
            /*********** Print header Value***********/
            ilaserdtlinecount = Convert.ToInt32(GetSectionLine(dtprintheader.Rows[0]["PPH_PaperHeader"].ToString()) * mmlaservalue);
            DataTable dtcontrol = new DataTable();
            dtcontrol = dtprintdtdetails.DefaultView.ToTable(true, new string[] { "PPD_Ypos" });
            // A section that has already printed all its rows skips the page header and the title.
            if (introwcnt != dtsales.Rows.Count)
            {
                // At the top of a page the page header is drawn and the cursor is set to the first
                // detail Y.
                if (IntPaperModel == 0 && linenochk == 0)
                {
                    if (introwcnt == 0)
                    {
                        SubLaserfooter(dtprintPageheddetails, 4);
                        CutYpos = int.Parse(dtcontrol.Rows[0][0].ToString());
                    }
                    else
                    {
                        SubLaserfooter(dtprintPageheddetails, 4, ilaserdtlinecount);
                        CutYpos = int.Parse(dtcontrol.Rows[0][0].ToString()) - ilaserdtlinecount;
                    }
                }
                else if (linenochk == 0)
                {
                    SubLaserfooter(dtprintPageheddetails, 4);
                    CutYpos = int.Parse(dtcontrol.Rows[0][0].ToString());
                }

                // The title needs room for itself and one row; otherwise the page breaks first.
                if (StrHeader != "")
                {
                    if (PrintNextpageVaidate(e, dtsales, StrHeader, 2, worddrop, Nextdetailcnt))
                    {
                        return;
                    }
                    bool blnprodnamefound = false;
                    // The title prints in the Prod_Name column, or in the Detail_SubTitle field
                    // when the layout has no Prod_Name. The bold flag is set on the shared layout
                    // row and cleared right after, so items keep their own style.
                    foreach (DataRow row in dtprintdtdetails.Select("PPD_fieldName='Prod_Name'"))
                    {
                        if (BlnPrintBold == 1)
                        {
                            if (row["PPD_FontBold"].ToString() == "0")
                            {
                                row["PPD_FontBold"] = "1";
                                blnprodname = true;
                            }
                        }
                        blnprodnamefound = true;
                        DrawString(StrHeader, row, float.Parse(row["PPD_Xpos"].ToString()), CutYpos);
                        if (BlnPrintBold == 1 && blnprodname)
                        {
                            row["PPD_FontBold"] = "0";
                            blnprodname = false;
                        }
                        // Title height is measured with the second detail layout row's font, so
                        // the detail layout needs at least two rows.
                        cur_y_plus = CurrentY("Test", GetFontStyle(dtprintdtdetails.Rows[1]));
                    }
                    CutYpos += cur_y_plus;
                    linenochk++;
                    if (!blnprodnamefound)
                    {
                        foreach (DataRow row in dtprintdtdetails.Select("PPD_fieldName='Detail_SubTitle'"))
                        {
                            if (BlnPrintBold == 1)
                            {
                                if (row["PPD_FontBold"].ToString() == "0")
                                {
                                    row["PPD_FontBold"] = "1";
                                    blnprodname = true;
                                }                                
                            }
                            DrawString(StrHeader, row, float.Parse(row["PPD_Xpos"].ToString()), CutYpos);
                            if (BlnPrintBold == 1 && blnprodname)
                            {
                                row["PPD_FontBold"] = "0";
                                blnprodname = false;
                            }
                            cur_y_plus = CurrentY("Test", GetFontStyle(dtprintdtdetails.Rows[1]));
                        }
                        CutYpos += cur_y_plus;
                        linenochk++;
                    }
                }
            }

            for (int k = introwcnt; k < dtsales.Rows.Count; k++)
            {
                DataRow rowsales = dtsales.Rows[k];
                // Group title and total rows carry Sno 0 and are left out of the count. Example:
                // items under group A get 1 and 2, and the first item under group B gets 3.
                if (rowsales.Table.Columns.Contains("GroupOrder"))
                {
                    if (rowsales["GroupOrder"].ToString() == "1" || rowsales["GroupOrder"].ToString() == "3")
                    {
                        rowsales["Sno"] = "0";
                    }
                    else
                    {
                        intSnocnt++;
                        rowsales["Sno"] = intSnocnt;
                    }
                }
                else
                {
                    intSnocnt++;
                    rowsales["Sno"] = intSnocnt;
                }


                int intdtplusvalue = 0;
                foreach (DataRow rowdetailype in dtcontrol.Rows)
                {
                    intdtplusvalue++;
                    intCurWorddroprowcnt = 0;
                    // All fields sharing this Y form one band and are drawn at the same CutYpos.
                    DataRow[] result1 = dtprintdtdetails.Select("PPD_Ypos=" + rowdetailype[0]);

                    foreach (DataRow row1 in result1)
                    {
                        if (rowsales.Table.Columns.Contains("GroupOrder"))
                        {
                            // On a group title row the group column is made bold. The flag is
                            // written into the shared layout row, so it is cleared again on the
                            // next non-title row.
                            if (row1["PPD_fieldName"].ToString() == StrGroupColumnName)
                            {
                                if (rowsales["GroupOrder"].ToString() == "1")
                                {
                                    if (row1["PPD_FontBold"].ToString() == "0")
                                    {
                                        row1["PPD_FontBold"] = "1";
                                        blnprodname = true;
                                    }
                                }
                                else
                                    if (blnprodname)
                                    {
                                        row1["PPD_FontBold"] = "0";

                                    }
                            }
                        }

                        if (row1["PPD_WordDrop"].ToString() == "0")
                        {
                            if (row1["PPD_FieldType"].ToString() == "Field")
                            {
                                if (rowsales.Table.Columns.Contains(row1["PPD_FieldName"].ToString()))
                                {
                                    // PPD_Skipprnt 1 hides numeric zeros and empty values.
                                    if (row1["PPD_Skipprnt"].ToString() == "1")
                                    {
                                        if (IsNumeric(rowsales[row1["PPD_FieldName"].ToString()].ToString()))
                                        {
                                            if (decimal.Parse(rowsales[row1["PPD_FieldName"].ToString()].ToString()) != 0)
                                            {
                                                DrawString(rowsales[row1["PPD_FieldName"].ToString()].ToString(), row1, float.Parse(row1["PPD_Xpos"].ToString()), CutYpos);
                                            }
                                        }
                                        else
                                        {
                                            if (rowsales[row1["PPD_FieldName"].ToString()].ToString() != "")
                                            {
                                                DrawString(rowsales[row1["PPD_FieldName"].ToString()].ToString(), row1, int.Parse(row1["PPD_Xpos"].ToString()), CutYpos);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        DrawString(rowsales[row1["PPD_FieldName"].ToString()].ToString(), row1, float.Parse(row1["PPD_Xpos"].ToString()), CutYpos);
                                    }
                                }
                                // Band height comes from the last field's font; a field missing
                                // from the data still sets it.
                                cur_y_plus = CurrentY("Test", GetFontStyle(row1));
                            }
                            else
                            {
                                DrawString(row1["PPD_FieldText"].ToString(), row1, float.Parse(row1["PPD_Xpos"].ToString()), CutYpos);
                                cur_y_plus = CurrentY("Test", GetFontStyle(row1));
                            }
                        }
                        else
                        {
                            string StrPDText = "";
                            if (row1["PPD_FieldType"].ToString() == "Field")
                            {
                                if (rowsales.Table.Columns.Contains(row1["PPD_FieldName"].ToString()))
                                {
                                    StrPDText = rowsales[row1["PPD_FieldName"].ToString()].ToString();
                                }
                            }
                            else
                            {
                                StrPDText = row1["PPD_FieldText"].ToString();
                            }

                            // Wrapped pieces are drawn one line height apart. Only pieces that
                            // count as new lines (see Gettotalpage) add to cur_worddrop_plus and
                            // the page line count. CutYpos returns to the band top afterwards, so
                            // the next field starts level with it.
                            string[] strvalue = subWordDrop(StrPDText, int.Parse(row1["PPD_textlengh"].ToString()));
                            cur_worddrop_ypos = CutYpos;
                            for (int i = 0; i < strvalue.Length; i++)
                            {
                                if (strvalue[i] != null && strvalue[i].ToString().Trim() != "")
                                {
                                    if (i != 0)
                                    {
                                        if (i > intCurWorddroprowcnt)
                                        {
                                            CutYpos += cur_y_plus;
                                            cur_worddrop_plus += cur_y_plus;
                                            linenochk++;
                                            intlinenowordrop++;
                                            intPrintedworddrop++;
                                        }
                                        else
                                        {
                                            CutYpos += cur_y_plus;
                                        }
                                        if (intCurWorddroprowcnt == 0)
                                            intCurWorddroprowcnt++;
                                    }
                                    DrawString(strvalue[i].ToString(), row1, float.Parse(row1["PPD_Xpos"].ToString()), CutYpos);
                                    cur_y_plus = CurrentY("Test", GetFontStyle(row1));
                                }
                            }
                            CutYpos = cur_worddrop_ypos;
                        }
                    }

                    // The band ends one line lower, plus any extra wrapped lines. Example: line
                    // height 17 with one extra wrapped line moves the cursor down 34.
                    if (cur_worddrop_plus == 0)
                    {
                        CutYpos += cur_y_plus;
                        linenochk++;
                    }
                    else
                    {
                        CutYpos = CutYpos + cur_worddrop_plus + cur_y_plus;
                        cur_worddrop_plus = 0;
                        linenochk++;
                    }

                    // The row counts as printed once its band is drawn; the page-break test
                    // compares this with the rows still to come.
                    intPrintedRecord = k + 1;

                    if (PrintNextpageVaidate(e, dtsales, StrHeader, 0, worddrop, Nextdetailcnt, k, intlinenowordrop))
                    {
                        // The next page resumes at the following row.
                        introwcnt = k + 1;
                        intworddroprowcnt = intlinenowordrop + 1;
                        return;
                    }
                }
                // Detail-area lines and boxes reach down to this Y.
                IntlastYpos = CutYpos;
            }

        }

        /// <summary>
        /// Splits text into lines of at most Textlenght characters. The first word is cut into
        /// chunks, with '-' after the first chunk. Each later word joins the last line if it fits
        /// with a space; otherwise it starts a new line. Example with 10: "PARACETAMOL 500MG TAB"
        /// gives "PARACETAMO-", "L 500MG", "TAB". Empty text gives one null entry, which callers
        /// skip.
        /// </summary>
        public string[] subWordDrop(string StrValue, int Textlenght)
        {
            string[] StrLine = new string[1];
            string Strwrpval = (StrValue);
            // The split is on single spaces, so a double space yields an empty word that still
            // adds a separator.
            string[] strval = Strwrpval.TrimStart().TrimEnd().Split(' ');
            for (int i = 0; i < strval.Length; i++)
            {
                if (i == 0)
                {
                    int intchunksize = Textlenght;
                    for (int j = 0; j < strval[0].Length; j += intchunksize)
                    {
                        if (j == 0)
                        {
                            if ((j + intchunksize) < strval[i].Length)
                            {
                                StrLine[0] = strval[i].Substring(j, intchunksize) + "-";
                            }
                            else
                            {
                                StrLine[0] = strval[i].Substring(j);
                            }
                        }
                        else
                        {
                            Array.Resize(ref StrLine, StrLine.Length + 1);
                            if ((j + intchunksize) < strval[i].Length)
                            {
                                StrLine[StrLine.Length - 1] = strval[i].Substring(j, intchunksize);
                            }
                            else
                            {
                                StrLine[StrLine.Length - 1] = strval[i].Substring(j);
                            }
                        }

                    }
                }
                else
                {
                    if ((StrLine[StrLine.Length - 1].Length + strval[i].Length + 1) <= (Textlenght))
                    {
                        StrLine[StrLine.Length - 1] = StrLine[StrLine.Length - 1].ToString() + " " + strval[i].ToString();
                    }
                    else
                    {
                        Array.Resize(ref StrLine, StrLine.Length + 1);
                        StrLine[StrLine.Length - 1] = (strval[i].ToString());
                    }
                }
            }
            return StrLine;
        }
        /// <summary>
        /// Line height for a font: the measured height of the text, taken as 18 when above 25, plus
        /// the configured line spacing. Example: a 15-pixel font with spacing 2 gives 17; a
        /// 30-pixel font gives 20.
        /// </summary>
        public int CurrentY(string strtext, Font fnt)
        {
            Size Ts = TextRenderer.MeasureText(Lgraph, strtext, fnt);
            int textheight = Ts.Height;
            if (textheight > 25)
            {
                textheight = 18;
            }
            return textheight + IntLineSpace;
            
        }
        /// <summary>
        /// Prepares a value for printing. It applies fixed decimals when PPD_decimalformat is set
        /// and the value is numeric, and cuts expiry values to their last two parts. It then
        /// truncates to PPD_textlengh plus intrw characters, where 0 means no limit. Example:
        /// "123.456" with 2 decimals and length 5 prints "123.4".
        /// </summary>
        public string Getformat(string Strvalue, DataRow Row, int intrw = 0)
        {
            int textlength = 0;
            string Strtxt = "";
            if (Strvalue == "")
            {
                return Strtxt;
            }
            if (int.Parse(Row["PPD_decimalformat"].ToString()) != 0)
            {
                if (IsNumeric(Strvalue))
                {
                    string strformat = "F" + int.Parse(Row["PPD_decimalformat"].ToString());
                    // The invariant culture keeps a point as the decimal separator whatever the
                    // machine settings.
                    Strvalue = double.Parse(Strvalue).ToString(strformat, CultureInfo.InvariantCulture);
                }
            }

            // An expiry value in three slash-separated parts keeps only the last two, so a/b/c
            // prints b/c, unless ExpiryDateFormat is "2".
            if (Row["PPD_FieldName"].ToString().ToLower().Contains("prod_expiry") || Row["PPD_FieldName"].ToString().ToLower().Contains("bat_expiry"))
            {
                try
                {
                    string[] expiry = Strvalue.Split('/');
                    if (!GlobalVariables.GetConfiguration("ExpiryDateFormat").Equals("2"))
                    {
                        if (expiry.Length == 3)
                        {
                            Strvalue = expiry[1].ToString() + "/" + expiry[2].ToString();
                        }
                    }
                }
                catch
                {

                }
            }

            if (int.Parse(Row["PPD_textlengh"].ToString()) == 0)
            {
                textlength = Strvalue.Length;
            }
            else if ((int.Parse(Row["PPD_textlengh"].ToString()) + intrw) <= Strvalue.Length)
            {
                textlength = int.Parse(Row["PPD_textlengh"].ToString()) + intrw;
            }
            else
            {
                textlength = Strvalue.Length;
            }
            Strtxt = Strvalue.Substring(0, textlength);
            return Strtxt;
        }
        /// <summary>
        /// Maps PPD_textalign 1 to near, 2 to far and 3 to centre; other values keep the default
        /// near alignment. For far and centre text the X position is the anchor the text is aligned
        /// to.
        /// </summary>
        public StringFormat GetTextalign(DataRow Row)
        {
            StringFormat sf = new StringFormat();
            if (Row["PPD_textalign"].ToString() == "1")
            {
                sf.Alignment = StringAlignment.Near;
            }
            if (Row["PPD_textalign"].ToString() == "2")
            {
                sf.Alignment = StringAlignment.Far;
            }
            if (Row["PPD_textalign"].ToString() == "3")
            {
                sf.Alignment = StringAlignment.Center;
            }
            return sf;
        }
        public XStringFormat GetpdfTextalign(DataRow Row)
        {
            XStringFormat sf = new XStringFormat();
            if (Row["PPD_textalign"].ToString() == "1")
            {
                sf.Alignment = XStringAlignment.Near;
            }
            else if (Row["PPD_textalign"].ToString() == "2")
            {
                sf.Alignment = XStringAlignment.Far;
            }
            else if (Row["PPD_textalign"].ToString() == "3")
            {
                sf.Alignment = XStringAlignment.Center;
            }
            return sf;
        }
        /// <summary>
        /// Builds a GDI+ font from the layout row. A size of 0 becomes 10 pt, and the bold, italic
        /// and underline flags (each 0 or 1) combine into one style.
        /// </summary>
        public Font GetFontStyle(DataRow Row)
        {
            Font fstyle = new Font(Row["PPD_FontName"].ToString(), float.Parse(Row["PPD_FontSize"].ToString()) == 0 ? 10 : float.Parse(Row["PPD_FontSize"].ToString()));

            if ((short.Parse(Row["PPD_FontBold"].ToString()) == 1) & (short.Parse(Row["PPD_FontIntalic"].ToString()) == 1) & (short.Parse(Row["PPD_FontUnderLine"].ToString()) == 1))
            {
                fstyle = new Font(fstyle, FontStyle.Bold | FontStyle.Italic | FontStyle.Underline);
            }
            else if ((short.Parse(Row["PPD_FontBold"].ToString()) == 0) & (short.Parse(Row["PPD_FontIntalic"].ToString()) == 1) & (short.Parse(Row["PPD_FontUnderLine"].ToString()) == 1))
            {
                fstyle = new Font(fstyle, FontStyle.Italic | FontStyle.Underline);
            }
            else if ((short.Parse(Row["PPD_FontBold"].ToString()) == 1) & (short.Parse(Row["PPD_FontIntalic"].ToString()) == 0) & (short.Parse(Row["PPD_FontUnderLine"].ToString()) == 1))
            {
                fstyle = new Font(fstyle, FontStyle.Bold | FontStyle.Underline);
            }
            else if ((short.Parse(Row["PPD_FontBold"].ToString()) == 1) & (short.Parse(Row["PPD_FontIntalic"].ToString()) == 1) & (short.Parse(Row["PPD_FontUnderLine"].ToString()) == 0))
            {
                fstyle = new Font(fstyle, FontStyle.Bold | FontStyle.Italic);
            }
            else if ((short.Parse(Row["PPD_FontBold"].ToString()) == 0) & (short.Parse(Row["PPD_FontIntalic"].ToString()) == 0) & (short.Parse(Row["PPD_FontUnderLine"].ToString()) == 1))
            {
                fstyle = new Font(fstyle, FontStyle.Underline);
            }
            else if ((short.Parse(Row["PPD_FontBold"].ToString()) == 1) & (short.Parse(Row["PPD_FontIntalic"].ToString()) == 0) & (short.Parse(Row["PPD_FontUnderLine"].ToString()) == 0))
            {
                fstyle = new Font(fstyle, FontStyle.Bold);
            }
            else if ((short.Parse(Row["PPD_FontBold"].ToString()) == 0) & (short.Parse(Row["PPD_FontIntalic"].ToString()) == 1) & (short.Parse(Row["PPD_FontUnderLine"].ToString()) == 0))
            {
                fstyle = new Font(fstyle, FontStyle.Italic);
            }
            return fstyle;
        }
        /// <summary>
        /// The same mapping for PDFsharp fonts; all flags 0 gives the regular style.
        /// </summary>
        public XFont GetpdfFontStyle(DataRow Row)
        {
            string strfontname = Row["PPD_FontName"].ToString();
            double intfontsize = float.Parse(Row["PPD_FontSize"].ToString()) == 0 ? 10 : float.Parse(Row["PPD_FontSize"].ToString());
            XFont fstyle = null;

            if ((short.Parse(Row["PPD_FontBold"].ToString()) == 1) & (short.Parse(Row["PPD_FontIntalic"].ToString()) == 1) & (short.Parse(Row["PPD_FontUnderLine"].ToString()) == 1))
            {
                fstyle = new XFont(strfontname, intfontsize, XFontStyleEx.Bold | XFontStyleEx.Italic | XFontStyleEx.Underline);
            }
            else if ((short.Parse(Row["PPD_FontBold"].ToString()) == 0) & (short.Parse(Row["PPD_FontIntalic"].ToString()) == 1) & (short.Parse(Row["PPD_FontUnderLine"].ToString()) == 1))
            {
                fstyle = new XFont(strfontname, intfontsize, XFontStyleEx.Italic | XFontStyleEx.Underline);
            }
            else if ((short.Parse(Row["PPD_FontBold"].ToString()) == 1) & (short.Parse(Row["PPD_FontIntalic"].ToString()) == 0) & (short.Parse(Row["PPD_FontUnderLine"].ToString()) == 1))
            {
                fstyle = new XFont(strfontname, intfontsize, XFontStyleEx.Bold | XFontStyleEx.Underline);
            }
            else if ((short.Parse(Row["PPD_FontBold"].ToString()) == 1) & (short.Parse(Row["PPD_FontIntalic"].ToString()) == 1) & (short.Parse(Row["PPD_FontUnderLine"].ToString()) == 0))
            {
                fstyle = new XFont(strfontname, intfontsize, XFontStyleEx.Bold | XFontStyleEx.Italic);
            }
            else if ((short.Parse(Row["PPD_FontBold"].ToString()) == 0) & (short.Parse(Row["PPD_FontIntalic"].ToString()) == 0) & (short.Parse(Row["PPD_FontUnderLine"].ToString()) == 1))
            {
                fstyle = new XFont(strfontname, intfontsize, XFontStyleEx.Underline);
            }
            else if ((short.Parse(Row["PPD_FontBold"].ToString()) == 1) & (short.Parse(Row["PPD_FontIntalic"].ToString()) == 0) & (short.Parse(Row["PPD_FontUnderLine"].ToString()) == 0))
            {
                fstyle = new XFont(strfontname, intfontsize, XFontStyleEx.Bold);
            }
            else if ((short.Parse(Row["PPD_FontBold"].ToString()) == 0) & (short.Parse(Row["PPD_FontIntalic"].ToString()) == 1) & (short.Parse(Row["PPD_FontUnderLine"].ToString()) == 0))
            {
                fstyle = new XFont(strfontname, intfontsize, XFontStyleEx.Italic);
            }
            else
            {
                fstyle = new XFont(strfontname, intfontsize);
            }
            return fstyle;
        }

        /// <summary>
        /// Millimetres to lines at a flat 5 mm per line: 40 gives 8.
        /// </summary>
        public double GetlasrerSectionLine(string mmval)
        {
            double MMlaservalue = 5;
            return double.Parse(mmval) / MMlaservalue;
        }

        /// <summary>
        /// Detail line count from the detail height and the tallest detail font. That font's pixel
        /// height plus line spacing is turned into whole millimetres at 96 pixels per inch, and one
        /// line is held back. Example: 15 plus 4 is 19 px, about 5 mm, so 100 mm gives floor(20) -
        /// 1 = 19.
        /// </summary>
        public double GetlasrerSectionLine(string mmval, DataTable Dt)
        {
            int MMlaservalue = 5;
            int maxFontsize = CommonUtil.ConvertToInt(Dt.Compute("max(PPD_FontSize)", string.Empty).ToString());
            DataRow[] result = Dt.Select("PPD_FontSize=" + maxFontsize.ToString(), "");
            if (result.Length > 0)
            {
                Font fnt = GetFontStyle(result[0]);
                double curheihg = fnt.Height + IntLineSpace;
                MMlaservalue = Convert.ToInt32((curheihg * 25.4) / 96);//pixel value to mm
                if (MMlaservalue == 0)
                {
                    MMlaservalue = 5;
                }
            }
            return Math.Floor(double.Parse(mmval) / MMlaservalue) - 1;
        }

        /// <summary>
        /// Draws the profile's vertical and horizontal lines for the current page. blnless shifts
        /// header-area lines up by the paper header height on continuation pages. In paper model 0,
        /// detail and page-footer lines follow IntlastYpos, the last printed row, instead of fixed
        /// ends.
        /// </summary>
        public void SubDrawline(int IntProfile, bool blnless)
        {
            int ilaserdtlinecount = 0;
            int intCurWorddroprowcnt = 0;
            int lastypos = 0;
            float addypos = 0;
            ilaserdtlinecount = Convert.ToInt32(GetSectionLine(dtprintheader.Rows[0]["PPH_PaperHeader"].ToString()) * mmlaservalue);
            if (!blnless)
            {
                intCurWorddroprowcnt = 0;
            }
            else
            {
                intCurWorddroprowcnt = ilaserdtlinecount;
            }

            dtprintLines = GetPrnLine(IntProfile);
            Pen blackPen = new Pen(System.Drawing.Color.Black, 2);
            foreach (DataRow row in dtprintLines.Rows)
            {
                if (row["PPD_FieldType"].ToString() == "Vertical Line")
                {
                    if (row["PPD_Section"].ToString() == "2")
                    {
                        
                        // Model 0 detail columns run to 2 units under the last printed row while
                        // pages follow, and on the last page to the bottom of the page footer
                        // area. Example: 40 + 10 + 150 + 20 mm of sections gives
                        // GetPixelValue(220).
                        if (IntPaperModel == 0)
                        {
                            lastypos = 0;
                            if (IntlastYpos == 0)
                            {
                                IntlastYpos = int.Parse(row["PPD_YPos"].ToString()) + int.Parse(row["PPD_textlengh"].ToString());
                            }

                            lastypos = int.Parse(IntlastYpos.ToString()) + 2 + intCurWorddroprowcnt;
                            if (!BlnHasmore)
                            {
                                int totalheight = (int.Parse(dtprintheader.Rows[0]["PPH_PaperHeader"].ToString()) + int.Parse(dtprintheader.Rows[0]["PPH_PageHeader"].ToString()) + int.Parse(dtprintheader.Rows[0]["PPH_PageDetail"].ToString()));
                                totalheight = totalheight + int.Parse(dtprintheader.Rows[0]["PPH_PageFooter"].ToString());
                                lastypos = Convert.ToInt32(GetPixelValue(Double.Parse(totalheight.ToString())));
                            }
                            
                            DrawLine(int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()) + intCurWorddroprowcnt, int.Parse(row["PPD_Xpos"].ToString()), lastypos, CommonUtil.ConvertToInt(row["PPD_ColorCode"].ToString()));
                        }
                        else
                        {
                            // Other paper models draw the stored length.
                            DrawLine(int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()), int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()) + int.Parse(row["PPD_textlengh"].ToString()), CommonUtil.ConvertToInt(row["PPD_ColorCode"].ToString()));
                        }
                    }
                    else if (row["PPD_Section"].ToString() == "3")
                    {
                        // Footer lines only on the last page.
                        if (!BlnHasmore)
                        {
                            DrawLine(int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()), int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()) + int.Parse(row["PPD_textlengh"].ToString()), CommonUtil.ConvertToInt(row["PPD_ColorCode"].ToString()));
                        }
                    }
                    else if (row["PPD_Section"].ToString() == "6" && IntpageNo == 1)
                    {
                        // Acknowledgement lines only on page 1.
                        DrawLine(int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()) - intCurWorddroprowcnt, int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()) + int.Parse(row["PPD_textlengh"].ToString()), CommonUtil.ConvertToInt(row["PPD_ColorCode"].ToString()));
                    }
                    else
                    {
                        DrawLine(int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()) - intCurWorddroprowcnt, int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()) + int.Parse(row["PPD_textlengh"].ToString()), CommonUtil.ConvertToInt(row["PPD_ColorCode"].ToString()));
                    }
                }
                else if (row["PPD_FieldType"].ToString() == "Horizontal Line")
                {
                    if (row["PPD_Section"].ToString() == "4")
                    {
                        DrawLine(int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()) - intCurWorddroprowcnt, int.Parse(row["PPD_XPos"].ToString()) + int.Parse(row["PPD_textlengh"].ToString()), int.Parse(row["PPD_Ypos"].ToString()) - intCurWorddroprowcnt, CommonUtil.ConvertToInt(row["PPD_ColorCode"].ToString()));
                    }
                    else if (row["PPD_Section"].ToString() == "5")
                    {
                        // The page-footer line sits 2 units under the last row, and only while
                        // more pages follow.
                        if (BlnHasmore)
                        {
                            if (IntlastYpos == 0)
                            {
                                IntlastYpos = int.Parse(row["PPD_YPos"].ToString());
                            }
                            DrawLine(int.Parse(row["PPD_Xpos"].ToString()), int.Parse(IntlastYpos.ToString()) + 2, int.Parse(row["PPD_XPos"].ToString()) + int.Parse(row["PPD_textlengh"].ToString()), int.Parse(IntlastYpos.ToString()) + 2, CommonUtil.ConvertToInt(row["PPD_ColorCode"].ToString()));
                        }
                    }
                    else if (row["PPD_Section"].ToString() == "1" && IntpageNo == 1)
                    {
                        DrawLine(int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()), int.Parse(row["PPD_XPos"].ToString()) + int.Parse(row["PPD_textlengh"].ToString()), int.Parse(row["PPD_Ypos"].ToString()), CommonUtil.ConvertToInt(row["PPD_ColorCode"].ToString()));
                    }
                    else if (row["PPD_Section"].ToString() == "3" && !BlnHasmore)
                    {
                        int offsetypos = int.Parse(row["PPD_YPos"].ToString());
                        // Model 2 moves footer lines by the same offset as the footer text, so the
                        // topmost footer row meets the last detail row.
                        if (IntPaperModel == 2)
                        {
                            if (addypos == 0)
                            {

                                float distinctyposs = float.Parse(dtprintftdetails.Compute("min([PPD_YPos])", "").ToString());
                                addypos = distinctyposs - IntlastYpos;
                            }
                            offsetypos = int.Parse((float.Parse(row["PPD_YPos"].ToString()) - addypos).ToString());
                        }
                        DrawLine(int.Parse(row["PPD_Xpos"].ToString()), offsetypos, int.Parse(row["PPD_XPos"].ToString()) + int.Parse(row["PPD_textlengh"].ToString()), offsetypos, CommonUtil.ConvertToInt(row["PPD_ColorCode"].ToString()));
                    }
                    else if (row["PPD_Section"].ToString() == "2")
                    {
                        int offsetypos = int.Parse(row["PPD_YPos"].ToString());
                        // A detail line within 5 mm above the end of the detail area is treated as
                        // the closing rule. It moves under the last row, or to the page-footer
                        // bottom on the last page. Example: with 200 mm of sections, a line at 197
                        // mm moves and one at 150 mm stays.
                        if (IntPaperModel == 0)
                        {
                            if (IntlastYpos == 0)
                            {
                                IntlastYpos = int.Parse(row["PPD_YPos"].ToString()) + int.Parse(row["PPD_textlengh"].ToString());
                            }

                            int totalheight = (int.Parse(dtprintheader.Rows[0]["PPH_PaperHeader"].ToString()) + int.Parse(dtprintheader.Rows[0]["PPH_PageHeader"].ToString()) + int.Parse(dtprintheader.Rows[0]["PPH_PageDetail"].ToString()));
                            int offsetYpos = Convert.ToInt32(GetMMValue(double.Parse(row["PPD_Ypos"].ToString())));

                            if ((totalheight - offsetYpos) < 5 && (totalheight - offsetYpos)>0)
                            {
                                offsetypos = int.Parse(IntlastYpos.ToString()) + 2 - intCurWorddroprowcnt;
                                if (!BlnHasmore)
                                {
                                    totalheight = (int.Parse(dtprintheader.Rows[0]["PPH_PaperHeader"].ToString()) + int.Parse(dtprintheader.Rows[0]["PPH_PageHeader"].ToString()) + int.Parse(dtprintheader.Rows[0]["PPH_PageDetail"].ToString()));
                                    totalheight = totalheight + int.Parse(dtprintheader.Rows[0]["PPH_PageFooter"].ToString());
                                    offsetypos = Convert.ToInt32(GetPixelValue(Double.Parse(totalheight.ToString())));
                                }
                            }
                            else
                            {
                                offsetypos = int.Parse(row["PPD_YPos"].ToString());
                            }

                            
                        }
                        else
                        {
                            offsetypos = int.Parse(row["PPD_YPos"].ToString());
                        }
                        DrawLine(int.Parse(row["PPD_Xpos"].ToString()), offsetypos, int.Parse(row["PPD_XPos"].ToString()) + int.Parse(row["PPD_textlengh"].ToString()), offsetypos, CommonUtil.ConvertToInt(row["PPD_ColorCode"].ToString()));
                    }
                    else if (row["PPD_Section"].ToString() == "6" && IntpageNo == 1)
                    {
                        DrawLine(int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()), int.Parse(row["PPD_XPos"].ToString()) + int.Parse(row["PPD_textlengh"].ToString()), int.Parse(row["PPD_Ypos"].ToString()), CommonUtil.ConvertToInt(row["PPD_ColorCode"].ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// For each Summary block in the line layout, runs its query and prints the result rows as
        /// stacked bands, using the child layout rows linked by Ppd_ParentId. The first result row
        /// uses the layout Y, and each further band goes one line height lower. Rows stop once the
        /// next band would pass the block's bottom, its Y plus PPD_textlengh.
        /// </summary>
        public void SubSummaryDataPrint(int IntProfile, string StrProfileFor)
        {
            float cur_y_ypos = 0;
            int CurYplusHeight = 0;
            int intinnheaderdiff = 0;
            dtprintLines = GetPrnLine(IntProfile);
            DataRow[] dr = dtprintLines.Select("PPD_FieldType='Summary'");
            foreach (DataRow row in dr)
            {
                DataTable dts = GetSummarydatavale(StrProfileFor, CommonUtil.ConvertToInt(row["Ppd_QryID"].ToString()), dtsalesHeader, dtsalesdetails);
                DataRow[] Bdr = dtprintSummaryDetails.Select("Ppd_ParentId='" + row["PPD_FieldIndex"] + "'");

                DataTable btscopy = Bdr.CopyToDataTable();
                DataTable YposdrowTable = new DataTable();
                YposdrowTable = btscopy.DefaultView.ToTable(true, new string[] { "PPD_Ypos" });
                foreach (DataRow dtrow in dts.Rows)
                {
                    float targetvalue = CommonUtil.ConvertTofloat(row["PPD_textlengh"].ToString()) + CommonUtil.ConvertTofloat(row["PPD_YPos"].ToString()) - CurYplusHeight;
                    // Example: a block at Y 600 with height 100 and line height 20 prints at 600,
                    // 620, 640, 660 and 680, then stops because a sixth band would end below 700.
                    if (targetvalue < (cur_y_ypos + CurYplusHeight))
                    {
                        break;
                    }

                    foreach (DataRow rowdetailype in YposdrowTable.Rows)
                    {
                        DataRow[] result1 = btscopy.Select("PPD_Ypos=" + rowdetailype[0]);
                        if (intinnheaderdiff == 0)
                        {
                            cur_y_ypos = CommonUtil.ConvertTofloat(rowdetailype[0].ToString());
                        }
                        else
                        {
                            cur_y_ypos += CurYplusHeight;
                        }
                        
                        foreach (DataRow row1 in result1)
                        {
                            CurYplusHeight = CurrentY("Test", GetFontStyle(row1));
                            if (row1["PPD_FieldType"].ToString() == "Field")
                            {
                                if (row1["PPD_Skipprnt"].ToString() == "1")
                                {
                                    if (IsNumeric(dtrow[row1["PPD_FieldName"].ToString()].ToString()))
                                    {
                                        if (decimal.Parse(dtrow[row1["PPD_FieldName"].ToString()].ToString()) != 0)
                                        {
                                            DrawString(dtrow[row1["PPD_FieldName"].ToString()].ToString(), row1, float.Parse(row1["PPD_Xpos"].ToString()), cur_y_ypos);
                                        }
                                    }
                                    else
                                    {
                                        if (dtrow[row1["PPD_FieldName"].ToString()].ToString()!="")
                                        {
                                            DrawString(dtrow[row1["PPD_FieldName"].ToString()].ToString(), row1, int.Parse(row1["PPD_Xpos"].ToString()), cur_y_ypos);
                                        }
                                    }
                                }
                                else
                                {
                                    DrawString(dtrow[row1["PPD_FieldName"].ToString()].ToString(), row1, float.Parse(row1["PPD_Xpos"].ToString()), cur_y_ypos);
                                }
                            }
                            else
                            {
                                DrawString(row1["PPD_FieldText"].ToString(), row1, float.Parse(row1["PPD_Xpos"].ToString()), cur_y_ypos);
                            }
                        }
                    }
                    intinnheaderdiff++;
                }        
            }
        }

        /// <summary>
        /// Draws the Box layout rows. A box that names a field gets a generated QR code or barcode,
        /// a box with image bytes gets the stored image, and any other box a filled rectangle.
        /// blnprintstating true draws every section but the footer and false only the footer, so
        /// footer boxes can wait for the last page.
        /// </summary>
        public void SubDrawbox(int IntProfile, bool blnless, bool blnprintstating = true)
        {
            MemoryStream ms = null;
            int ilaserdtlinecount = 0;
            int intCurWorddroprowcnt = 0;
            ilaserdtlinecount = Convert.ToInt32(GetSectionLine(dtprintheader.Rows[0]["PPH_PaperHeader"].ToString()) * mmlaservalue);
            if (!blnless)
            {
                intCurWorddroprowcnt = 0;
            }
            else
            {
                intCurWorddroprowcnt = ilaserdtlinecount;
            }
            dtprintLines = GetPrnLine(IntProfile);

            Pen blackPen = new Pen(System.Drawing.Color.Black, 1);
            Image img = null;
            DataRow[] Dr = dtprintLines.Select("PPD_FieldType='Box'");
            foreach (DataRow row in Dr)
            {
                img = null;
                if ((blnprintstating && row["PPD_Section"].ToString() == "3") || (!blnprintstating && row["PPD_Section"].ToString() != "3"))
                {
                    continue;
                }

                if (row["PPD_ImageData"] != DBNull.Value)
                {
                    ms = new MemoryStream((byte[])row["PPD_ImageData"]);
                }
                else
                {
                    ms = new MemoryStream();
                }
                if (!string.IsNullOrEmpty(row["PPD_FieldName"].ToString()))
                {
                    // The field's type in PrePrint_FieldDtl picks QR code or barcode, and the
                    // encoded value comes from the bill header. Options supply the module size (13
                    // when unset) and the barcode mode.
                    string StrTyp = new DatabaseUtil().GetValue("Select PPF_FieldType from  PrePrint_FieldDtl where PPF_FieldName='" + row["PPD_FieldName"].ToString().Replace("'", "''") + "'", "").ToString();
                    if (StrTyp == "QR")
                    {
                        float Xdimen =CommonUtil.ConvertTofloat( new DatabaseUtil().GetValue("select optid from Options where optname='QRxdimension'", "13").ToString());
                        img = Barcode.GenerateQRCode(row["PPD_FieldAlaingMent"].ToString(), Xdimen, dtsalesHeader.Rows[0][row["PPD_FieldName"].ToString()].ToString(), "QR",0);
                        img.Tag = "QR";
                    }
                    else
                    {
                        float Xdimen = CommonUtil.ConvertTofloat(new DatabaseUtil().GetValue("select optid from Options where optname='barxdimension'", "13").ToString());
                        string StrBarTyp = new DatabaseUtil().GetValue("select optdesc from Options where optname='BarCodeMode'", "").ToString();
                        img = Barcode.GenerateQRCode(row["PPD_FieldAlaingMent"].ToString(), Xdimen, dtsalesHeader.Rows[0][row["PPD_FieldName"].ToString()].ToString(), StrBarTyp,  Convert.ToInt32(GetPixelValue(double.Parse(row["PPD_textlengh"].ToString()))));
                        img.Tag = "Bar";
                    }
                }

                // Placement by section: the page header shifts up on continuation pages, and the
                // page footer sits 2 units under the last row. The paper header and
                // acknowledgement go on page 1 only, and the footer on the last page only. The
                // detail box starts at its Y, with IntlastYpos + 2 passed as its height.
                if (row["PPD_Section"].ToString() == "4")
                {
                    if (img != null)
                    {
                        DrawImage(ms, int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()) - intCurWorddroprowcnt, int.Parse(row["PPD_width"].ToString()), int.Parse(row["PPD_textlengh"].ToString()), img);
                    }
                    else if (ms.Length==0)
                    {
                        DrawRectangle(int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()) - intCurWorddroprowcnt, int.Parse(row["PPD_width"].ToString()), int.Parse(row["PPD_textlengh"].ToString()), int.Parse(row["PPD_ColorCode"].ToString()));
                    }
                    else
                    {
                        DrawImage(ms, int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()) - intCurWorddroprowcnt, int.Parse(row["PPD_width"].ToString()), int.Parse(row["PPD_textlengh"].ToString()), null);
                    }
                }
                else if (row["PPD_Section"].ToString() == "5")
                {
                    if ( img != null)
                    {
                        DrawImage(ms, int.Parse(row["PPD_Xpos"].ToString()), int.Parse(IntlastYpos.ToString()) + 2, int.Parse(row["PPD_width"].ToString()), int.Parse(row["PPD_textlengh"].ToString()), img);
                    }
                    else if(ms.Length==0)
                    {
                        DrawRectangle(int.Parse(row["PPD_Xpos"].ToString()), int.Parse(IntlastYpos.ToString()) + 2, int.Parse(row["PPD_width"].ToString()), int.Parse(row["PPD_textlengh"].ToString()), int.Parse(row["PPD_ColorCode"].ToString()));
                    }
                    else
                    {
                        DrawImage(ms, int.Parse(row["PPD_Xpos"].ToString()), int.Parse(IntlastYpos.ToString()) + 2, int.Parse(row["PPD_width"].ToString()), int.Parse(row["PPD_textlengh"].ToString()), null);
                    }
                }
                else if (row["PPD_Section"].ToString() == "1" && IntpageNo == 1)
                {
                    if (img != null)
                    {
                        DrawImage(ms, int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()), int.Parse(row["PPD_width"].ToString()), int.Parse(row["PPD_textlengh"].ToString()), img);
                    }
                    else if (ms.Length == 0)
                    {
                        DrawRectangle(int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()), int.Parse(row["PPD_width"].ToString()), int.Parse(row["PPD_textlengh"].ToString()), int.Parse(row["PPD_ColorCode"].ToString()));
                    }
                    else
                    {
                        DrawImage(ms, int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()), int.Parse(row["PPD_width"].ToString()), int.Parse(row["PPD_textlengh"].ToString()), null);
                    }
                }
                else if (row["PPD_Section"].ToString() == "6" && IntpageNo == 1)
                {
                    if (img != null)
                    {
                        DrawImage(ms, int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()), int.Parse(row["PPD_width"].ToString()), int.Parse(row["PPD_textlengh"].ToString()), img);
                    }
                    else if (ms.Length == 0)
                    {
                        DrawRectangle(int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()), int.Parse(row["PPD_width"].ToString()), int.Parse(row["PPD_textlengh"].ToString()), int.Parse(row["PPD_ColorCode"].ToString()));
                    }
                    else
                    {
                        DrawImage(ms, int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()), int.Parse(row["PPD_width"].ToString()), int.Parse(row["PPD_textlengh"].ToString()), null);
                    }
                }
                else if (row["PPD_Section"].ToString() == "3" && !BlnHasmore)
                {
                    if (img != null)
                    {
                        DrawImage(ms, int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()), int.Parse(row["PPD_width"].ToString()), int.Parse(row["PPD_textlengh"].ToString()), img);
                    }
                    else if (ms.Length == 0)
                    {
                        DrawRectangle(int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()), int.Parse(row["PPD_width"].ToString()), int.Parse(row["PPD_textlengh"].ToString()), int.Parse(row["PPD_ColorCode"].ToString()));
                    }
                    else
                    {
                        DrawImage(ms, int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()), int.Parse(row["PPD_width"].ToString()), int.Parse(row["PPD_textlengh"].ToString()), null);
                    }
                }
                else if (row["PPD_Section"].ToString() == "2")
                {
                    if (img != null)
                    {
                        DrawImage(ms, int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()) - intCurWorddroprowcnt, int.Parse(row["PPD_width"].ToString()), int.Parse(IntlastYpos.ToString()) + 2, img);
                    }
                    else if (ms.Length == 0)
                    {
                        // Before any row prints, IntlastYpos starts from the box's stored bottom,
                        // its Y plus PPD_textlengh.
                        if (IntlastYpos == 0)
                        {
                            IntlastYpos = int.Parse(row["PPD_YPos"].ToString()) + int.Parse(row["PPD_textlengh"].ToString());
                        }
                        DrawRectangle(int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()) - intCurWorddroprowcnt, int.Parse(row["PPD_width"].ToString()), int.Parse(IntlastYpos.ToString()) + 2, int.Parse(row["PPD_ColorCode"].ToString()));
                    }
                    else
                    {
                        DrawImage(ms, int.Parse(row["PPD_Xpos"].ToString()), int.Parse(row["PPD_YPos"].ToString()) - intCurWorddroprowcnt, int.Parse(row["PPD_width"].ToString()), int.Parse(IntlastYpos.ToString()) + 2, null);
                    }
                }
            }
        }
        #endregion
        #region Dotmatrix Prints

        /// <summary>
        /// Prefixes dot-matrix text with font codes. Without manual spacing, a control character is
        /// chosen by font name, with a default for other names. With manual spacing the codes come
        /// from DraftFont. FontCmd mode turns each numeric comma-separated entry into a character
        /// ("65,B" gives "AB"); other modes use the stored strings. openonly leaves off the closing
        /// codes.
        /// </summary>
        public string GetFont(string Strvalue, DataRow Row, bool openonly = false)
        {
            string finalval = "";
            if (!BlnFrontSpcDB)
            {
                if (Row["PPD_FontName"].ToString() == "HeaderFont" && Blndotmatrix)
                {
                    finalval = (char)14 + Strvalue;
                }
                else if (Row["PPD_FontName"].ToString() == "Roman12cpi" && Blndotmatrix)
                {
                    finalval = (char)27 + "M" + Strvalue;
                }
                else if (Row["PPD_FontName"].ToString() == "Roman15cpi" && Blndotmatrix)
                {
                    finalval = (char)15 + Strvalue;
                }
                else
                {
                    finalval = (char)18 + Strvalue;
                }
            }
            else
            {
                // DraftFont rows are matched by the upper-cased font name; an unknown name gets
                // the default control character.
                DataRow[] result = DraftFont.Select("pdf_FontName ='" + Row["PPD_FontName"].ToString().ToUpper() + "'");
                if (result != null && result.Length > 0)
                {
                    if (strfontmode == "FontCmd")
                    {
                        if (openonly)
                        {
                            string[] str = result[0]["pdf_OpenFontCmd"].ToString().Split(',');
                            foreach (var item in str)
                            {
                                finalval = finalval + (IsNumeric(item) ? ((char)Convert.ToInt32(item)).ToString() : item);
                            }
                            finalval = finalval + Strvalue;
                        }
                        else
                        {
                            string[] strStop = result[0]["pdf_OpenFontCmd"].ToString().Split(',');
                            for (int i = 0; i < strStop.Length; i++)
                            {
                                if (IsNumeric(strStop[i]))
                                {
                                    int value = Convert.ToInt32(strStop[i]);
                                    finalval = finalval + (char)value;
                                }
                                else
                                {
                                    finalval = finalval + strStop[i];
                                }
                            }

                            finalval = finalval + Strvalue;
                            string[] strStart = result[0]["pdf_CloseFontCmd"].ToString().Split(',');
                            for (int i = 0; i < strStart.Length; i++)
                            {
                                if (IsNumeric(strStart[i]))
                                {
                                    int value = Convert.ToInt32(strStart[i]);
                                    finalval = finalval + (char)value;
                                }
                                else
                                {
                                    finalval = finalval + strStart[i];
                                }
                            }
                        }
                    }
                    else
                    {
                        if (openonly)
                        {
                            finalval = result[0]["pdf_OpenFontFunc"].ToString() + Strvalue;
                        }
                        else
                        {
                            finalval = result[0]["pdf_OpenFontFunc"].ToString() + Strvalue + result[0]["pdf_CloseFontFunc"].ToString();
                        }
                    }
                }
                else
                {
                    finalval = (char)18 + Strvalue;
                }
            }
            return finalval;
        }

        /// <summary>
        /// Returns IntSpace spaces; a negative count gives "". With manual spacing and onlyspace
        /// false, the spaces are wrapped in the ROMAN12CPI draft font codes, and "" comes back if
        /// that font row is missing.
        /// </summary>
        public string getspace(int IntSpace, bool onlyspace = false)
        {
            if (IntSpace < 0)
            {
                return "";
            }
            string finalval = "";
            if (!onlyspace)
            {
                if (BlnFrontSpcDB)
                {
                    DataRow[] result = DraftFont.Select("pdf_FontName ='ROMAN12CPI'");
                    if (result != null && result.Length > 0)
                    {
                        finalval = result[0]["pdf_OpenFontFunc"].ToString() + Strings.Space(IntSpace) + result[0]["pdf_CloseFontFunc"].ToString();
                    }
                }
                else
                {
                    finalval = Strings.Space(IntSpace);
                }
            }
            else
            {
                finalval = Strings.Space(IntSpace);
            }
            return finalval;
        }

        /// <summary>
        /// Millimetres to dot-matrix lines at 4.3 mm per line: 43 gives 10.
        /// </summary>
        public double GetSectionLine(string mmval)
        {
            double MMlaservalue = 4.3;
            return double.Parse(mmval) / MMlaservalue;
        }

        /// <summary>
        /// Builds the bill as text lines in StrDtPrintLine and writes them to a file, with
        /// paper-feed codes before and after. The file is then sent raw to the named printer unless
        /// blnprint is false. Sections run in order: header, sales, supplied, returns, expiry
        /// returns, replacements, footer, acknowledgement. Bounced orders are not printed on this
        /// path.
        /// </summary>
        public void SubDotMatrix(string StrPrinterName, int IntProfile, int IntSeqno, string strprntfor, int intcompanyid, string tranyear, string strfmdate, string strtdate, bool blnprint = true, int NoofCopy = 1, int frompage = 0, int topage = 0)
        {
            Blndotmatrix = true;
            int intsaleid = IntSeqno;
            companyid = intcompanyid;
            StrTranYear = tranyear;
            Frompage = frompage;
            Topage = topage;
            IntdotDesSpace = 0;
            intRtnrowcnt = 0;
            intDCrowcnt = 0;
            intdtheaderfontspace = 0;
            BlnFrontSpcDB = false;
            BlnPrintDtl = false;
            IntNoofCopy = NoofCopy;
            SubDataLoad(IntSeqno, strprntfor, IntProfile, strfmdate, strtdate);
            DraftFont = getDraftFont();
            if (dtprintheader.Rows[0]["PPH_manualSpc"].ToString() == "1")
            {
                BlnFrontSpcDB = true;
            }
            // Options tune draft output; the defaults are FontFunc, 72 and 0 when unset.
            strfontmode = new DatabaseUtil().GetValue("select optdesc from Options where optname='DraftFontMode'", "FontFunc").ToString();
            backwardsize = Convert.ToInt32(new DatabaseUtil().GetValue("select optid from Options where optname='Draftbackwardsize'", "72").ToString());
            backwardnew = Convert.ToInt32(new DatabaseUtil().GetValue("select optid from Options where optname='Draftbackwardmode'", "0").ToString());
            StrSRTitle = GetTitle(strprntfor + "-BillPrintSRTitle", "*** Sales Return ***");
            StrExpTitle = GetTitle(strprntfor + "-BillPrintEXPTitle", "*** Expiry Replacement ***");
            StrDcTitle = GetTitle(strprntfor + "-BillPrintDcTitle", "*** Supplied Item***");
            StrExpRtnTitle = GetTitle(strprntfor + "-BillPrintEXPRtnTitle", "*** Expiry Return ***");

            if (dtsalesHeader.Rows.Count == 0)
                return;
            // Section sizes become lines at 4.3 mm each here, not the 5 mm used for laser.
            Inthedline = Convert.ToInt32(GetSectionLine(dtprintheader.Rows[0]["PPH_PaperHeader"].ToString()));
            Intftline = Convert.ToInt32(GetSectionLine(dtprintheader.Rows[0]["PPH_PaperFooter"].ToString()));
            Intpagehedline = Convert.ToInt32(GetSectionLine(dtprintheader.Rows[0]["PPH_PageHeader"].ToString()));
            Intpageftline = Convert.ToInt32(GetSectionLine(dtprintheader.Rows[0]["PPH_PageFooter"].ToString()));
            intforward = Convert.ToInt32(dtprintheader.Rows[0]["pph_forward"].ToString());
            intbackward = Convert.ToInt32(dtprintheader.Rows[0]["PPH_Backward"].ToString());
            if (Convert.ToInt32(dtprintheader.Rows[0]["PPH_NoOfRows"].ToString()) == 0)
            {
                Intdtline = Convert.ToInt32(GetSectionLine(dtprintheader.Rows[0]["PPH_PageDetail"].ToString()));
            }
            else
            {
                Intdtline = Convert.ToInt32(dtprintheader.Rows[0]["PPH_NoOfRows"].ToString());
            }
            IntPaperModel = Convert.ToInt32(dtprintheader.Rows[0]["PPH_PaperModel"].ToString());
            string StrFilePath;
            string StrFldName = "";
            string StrPath;
            try
            {
                StrPath = Application.StartupPath;
                if (!Directory.Exists(Path.Combine(StrPath, "DotMatrixBillPrint")))
                {
                    Directory.CreateDirectory(Path.Combine(StrPath, "DotMatrixBillPrint"));
                }
                if (Directory.Exists(Path.Combine(StrPath, "DotMatrixBillPrint")))
                {
                    StrFldName = "//DotMatrixBillPrint";
                }
            }
            catch
            {
            }

            // The file name joins sequence, copy number and the current time with '/', ' ' and ':'
            // replaced, so prints made at different seconds get different files.
            StrFilePath = "//billPrint" + intsaleid + NoofCopy + DateTime.Now.ToString().Replace("/", "_").Replace(" ", "_").Replace(":", "_") + ".txt";
            StrPPH_fileName = Application.StartupPath + StrFldName + StrFilePath;
            rdr = new StreamWriter(StrPPH_fileName);
            int inti;
            // Backward feed lines before the content. With manual spacing and feed mode 1, the
            // size option is sent with each one.
            for (inti = 0; inti < intbackward; inti++)
            {
                if (BlnFrontSpcDB && backwardnew == 1)
                {
                    rdr.WriteLine((char)27 + "j" + backwardsize);
                }
                else
                {
                    rdr.WriteLine((char)27 + "j" + 'Z');
                }

            }


            // Counts include one title line per set. Each details call gets the counts of the
            // later sets, so it knows whether to close the page.
            if (dtRtndetails != null && dtRtndetails.Rows.Count > 0)
            {
                intRtnrowcnt = dtRtndetails.Rows.Count + 1;
            }
            if (dtDCdetails != null && dtDCdetails.Rows.Count > 0)
            {
                intDCrowcnt = dtDCdetails.Rows.Count + 1;
            }
            if (dtReplacementdetails != null && dtReplacementdetails.Rows.Count > 0)
            {
                intrplrowcnt = dtReplacementdetails.Rows.Count + 1;
            }
            if (dtExpRtndetails != null && dtExpRtndetails.Rows.Count > 0)
            {
                IntExpRntRowCount = dtExpRtndetails.Rows.Count + 1;
            }
            linenochk = 0;
            IntpageNo = 1;




            StrDtPrintLine = new string[0];
            SubDotMatrixHeader(dtprintheddetails, Inthedline, 1);
            if (dtsalesdetails != null && dtsalesdetails.Rows.Count > 0)
            {
                SubDotMatrixDetails(dtsalesdetails, intRtnrowcnt + intDCrowcnt + intrplrowcnt + IntExpRntRowCount);
            }
            if (dtDCdetails != null && dtDCdetails.Rows.Count > 0)
            {
                SubDotMatrixDetails(dtDCdetails, intRtnrowcnt + intrplrowcnt + IntExpRntRowCount, StrDcTitle);
            }
            if (dtRtndetails != null && dtRtndetails.Rows.Count > 0)
            {
                SubDotMatrixDetails(dtRtndetails, intrplrowcnt + IntExpRntRowCount, StrSRTitle);
            }
            if (dtExpRtndetails != null && dtExpRtndetails.Rows.Count > 0)
            {
                SubDotMatrixDetails(dtExpRtndetails, intrplrowcnt, StrExpRtnTitle);
            }
            if (dtReplacementdetails != null && dtReplacementdetails.Rows.Count > 0)
            {
                SubDotMatrixDetails(dtReplacementdetails, 0, StrExpTitle);
            }


            // The footer prints only if the last page is within Topage.
            if (ToPageValidate())
            {
                SubDotMatrixHeader(dtprintftdetails, Intftline, 3);
            }
            // The acknowledgement belongs to page 1, so the range check runs as page 1 and the
            // page number is restored after.
            int tempintpage = IntpageNo;
            IntpageNo = 1;
            if (FromPageValidate())
            {
                SubDotMatrixHeader(dtprintAckDetails, 0, 6);
            }
            IntpageNo = tempintpage;
            // Lines are written only now, so the <~T~> marker takes the final page number.
            Sub_Writefile(StrDtPrintLine);
            int intj;
            for (intj = 0; intj < intforward; intj++)
            {
                if (BlnFrontSpcDB && backwardnew == 1)
                {
                    rdr.WriteLine((char)27 + "J" + backwardsize);
                }
                else
                {
                    rdr.WriteLine("");
                }
            }
            rdr.Close();
            bool blnprinterSucess;
            // A failed send shows an alert; the file stays on disk.
            if (blnprint)
            {
                blnprinterSucess = DotMatrix.RawPrinterHelper.SendFileToPrinter(StrPrinterName, Application.StartupPath + StrFldName + StrFilePath);
                if (!blnprinterSucess)
                {
                    AppMessages.DisplayAlertMessage("Please Check the Printer Setting");
                }
            }
        }

        /// <summary>
        /// Divisor from millimetres to character columns for each dot-matrix font. For Roman12cpi
        /// it is 1.9, so a field at 38 mm starts at column 20.
        /// </summary>
        public double Getdivvalue(DataRow Row)
        {
            double result = 0;
            if (Row["PPD_FontName"].ToString() == "HeaderFont" && Blndotmatrix)
            {
                result = 2.5;
            }
            else if (Row["PPD_FontName"].ToString() == "Roman12cpi" && Blndotmatrix)
            {
                result = 1.9;
            }
            else if (Row["PPD_FontName"].ToString() == "Roman15cpi" && Blndotmatrix)
            {
                result = 1;
            }
            else
            {
                result = 2;
            }
            return result;
        }

        /// <summary>
        /// Appends one section's item rows to StrDtPrintLine. Layout fields are grouped into text
        /// lines by their Y and placed at columns from their X; wrapped fields continue on extra
        /// lines. At each page end it adds the page footer, padding and page header and repeats the
        /// title. Pages before Frompage are dropped from the buffer.
        /// </summary>
        public void SubDotMatrixDetails(DataTable dtsales, int RtnCnt, string DefaultText = "")
        {
            if (dtprintdtdetails.Rows.Count == 0)
            {
                return;
            }
            double MMdivvalue = 0;
            int pcount = 0;
            int wordintspace = 0;
            int tempstrline = 0;
            int countrow = 0;
            int intdroplines = 1;
            int intlinefontspace = 0;
            BlnPrintDtl = true;
            // A section title must fit with its first row; otherwise the page is closed first.
            if ((IntPaperModel == 1 || IntPaperModel == 0) && DefaultText != "")
            {
                tempstrline = linenochk + 1;
                if (IntPaperModel == 1)
                {
                    if (tempstrline >= Intdtline)
                    {
                        if (tempstrline == Intdtline)
                        {
                            Array.Resize(ref StrDtPrintLine, StrDtPrintLine.Length + 1);
                            StrDtPrintLine[StrDtPrintLine.Length - 1] = "";
                        }

                        SubDotMatrixHeader(dtprintPageftdetails, Intpageftline, 5);
                        SubDotMatrixNextPage(IntPaperModel);
                        linenochk = 0;
                        IntpageNo++;
                        SubDotMatrixHeader(dtprintPageheddetails, Intpagehedline, 4);
                    }
                }
                else
                {
                    int caldtline = 0;
                    int intDtfirstline = 0;
                    if (!string.IsNullOrEmpty(DefaultText))
                    {
                        intDtfirstline = 1;
                    }
                    if (dtsales.Rows.Count + RtnCnt + intDtfirstline - countrow > Intdtline)//Nextpage check
                    {
                        caldtline = Intftline;
                    }
                    if (tempstrline >= Intdtline + caldtline && countrow != pcount)
                    {
                        for (int i = 0; i < Intdtline + Intftline - tempstrline; i++)
                        {
                            Array.Resize(ref StrDtPrintLine, StrDtPrintLine.Length + 1);
                            StrDtPrintLine[StrDtPrintLine.Length - 1] = "";
                        }
                        SubDotMatrixHeader(dtprintPageftdetails, Intpageftline, 5);
                        SubDotMatrixNextPage(IntPaperModel);
                        linenochk = 0;
                        if (!FromPageValidate())
                        {
                            Array.Resize(ref StrDtPrintLine, 0);
                        }
                        IntpageNo++;
                        if (!ToPageValidate())
                        {
                            return;
                        }
                        SubDotMatrixHeader(dtprintPageheddetails, Intpagehedline, 4);
                    }
                }
            }
            else if (DefaultText == "")
            {
                // The sales section, which has no title, starts with the page header.
                SubDotMatrixHeader(dtprintPageheddetails, Intpagehedline, 4);
            }

            // The title is indented to the Prod_Name column of earlier rows.
            if (DefaultText != "")
            {
                Array.Resize(ref StrDtPrintLine, StrDtPrintLine.Length + 1);
                if (BlnFrontSpcDB)
                {
                    intSpcace = intdtheaderfontspace;
                }
                else
                {
                    intSpcace = IntdotDesSpace;
                }
                if (intSpcace > 0)
                {
                    strSpace = getspace(intSpcace);
                }
                else
                {
                    strSpace = Strings.Space(0);
                }
                StrDtPrintLine[StrDtPrintLine.Length - 1] = strSpace + DefaultText;
                linenochk++;
            }

            DataTable dtcontrol = new DataTable();
            dtcontrol.Columns.Add("LineNo", typeof(int));
            dtcontrol.Columns.Add("FieldNmae");
            dtcontrol.Columns.Add("FieldId", typeof(int));
            // Each field maps to a text line: Inthedline minus its Y in 4.3 mm lines, rounded half
            // to even. Example: with Inthedline 10, Y 47 mm gives -1 and Y 52 mm gives -2. Only
            // the grouping matters, and the distinct values set the order of the lines.
            foreach (DataRow row in dtprintdtdetails.Rows)
            {
                intmmYpos = Convert.ToInt32(GetMMValue(double.Parse(row["PPD_Ypos"].ToString())));
                intSpcace = 0;
                intline = Inthedline - Convert.ToInt32(Math.Round(GetSectionLine(intmmYpos.ToString()), MidpointRounding.ToEven));
                dtcontrol.Rows.Add(intline, row["PPD_FieldName"].ToString(), row["PPD_FieldIndex"].ToString());
            }
            DataTable dtrow = new DataTable();
            dtrow = dtcontrol.DefaultView.ToTable(true, new string[] { "LineNo" });
            tempstrline = StrDtPrintLine.Length;
            if (tempstrline < 0)
            {
                tempstrline = 0;
            }
            pcount = dtsales.Rows.Count;
            bool blnprntdesc = false;
            foreach (DataRow Tranrow in dtsales.Rows)
            {
                countrow++;
                intlinefontspace = 0;

                // Serial numbers restart at 1 for each section.
                Tranrow["Sno"] = countrow;
                /* Item level itertation*/
                foreach (DataRow rowtype in dtrow.Rows)
                {
                    blnprntdesc = false;
                    Array.Resize(ref StrDtPrintLine, StrDtPrintLine.Length + 1);
                    DataRow[] Dr = dtcontrol.Select("LineNo=" + rowtype[0]);
                    /*Control level inteartion*/
                    foreach (DataRow Dtline in Dr)
                    {
                        DataRow[] result1 = dtprintdtdetails.Select("PPD_FieldIndex=" + Dtline["FieldId"]);
                        intmmXpos = Convert.ToInt32(GetMMValue(double.Parse(result1[0]["PPD_Xpos"].ToString())));
                        // Without manual spacing, the first field on a line sets the font divisor
                        // and starts X/divisor spaces in. Later fields get their gap from the
                        // line's current length, ignoring a two-character font prefix. Example: a
                        // 31-character line and a field at 45 mm with divisor 1 get 14 spaces.
                        if (!BlnFrontSpcDB)
                        {
                            if (StrDtPrintLine[tempstrline] != null)
                            {
                                int intcolpos = Convert.ToInt32(Convert.ToDouble(intmmXpos) / MMdivvalue);
                                intSpcace = intcolpos - Convert.ToInt32(StrDtPrintLine[tempstrline].Replace((char)27 + "M", "").Length);
                                wordintspace = intcolpos - intSpcace;
                            }
                            else
                            {
                                MMdivvalue = Getdivvalue(result1[0]);
                                intSpcace = Convert.ToInt32(Convert.ToDouble(intmmXpos) / MMdivvalue);
                                int printlength = int.Parse(result1[0]["PPD_textlengh"].ToString());
                                wordintspace = intSpcace;
                            }
                        }
                        else
                        {
                            // Manual spacing uses each field's stored gap and sums the widths for
                            // wrapped-line indents.
                            intSpcace = int.Parse(result1[0]["PPD_FntSpace"].ToString());
                            intlinefontspace += (intSpcace + int.Parse(result1[0]["PPD_textlengh"].ToString()));
                        }
                        // The first Prod_Name on the line records where descriptions start, which
                        // later indents titles.
                        if (result1[0]["PPD_FieldName"].ToString() == "Prod_Name" && !blnprntdesc)
                        {
                            blnprntdesc = true;
                            if (!BlnFrontSpcDB)
                            {
                                if (StrDtPrintLine[tempstrline] != null)
                                {
                                    IntdotDesSpace = intSpcace + Convert.ToInt32(StrDtPrintLine[tempstrline].Length) + int.Parse(result1[0]["PPD_textlengh"].ToString());
                                }
                                else
                                {
                                    IntdotDesSpace = intmmXpos;
                                }
                            }
                            else
                            {
                                IntdotDesSpace = intlinefontspace;
                                intdtheaderfontspace = intlinefontspace - int.Parse(result1[0]["PPD_textlengh"].ToString());
                            }
                        }
                        strSpace = getspace(intSpcace, true);
                        // For an unwrapped field, the first one on a line also carries the font
                        // prefix.
                        if (result1[0]["PPD_WordDrop"].ToString() == "0")
                        {

                            if (StrDtPrintLine[tempstrline] == null)
                            {

                                StrDtPrintLine[tempstrline] = StrDtPrintLine[tempstrline] + GetFont(SubDotMatrixDtLine(result1[0], Tranrow), result1[0], true);

                            }
                            else
                            {

                                StrDtPrintLine[tempstrline] = StrDtPrintLine[tempstrline] + SubDotMatrixDtLine(result1[0], Tranrow);
                            }
                        }
                        else
                        {
                            string StrPDText = "";
                            if (result1[0]["PPD_FieldType"].ToString() == "Field")
                            {
                                StrPDText = Tranrow[result1[0]["PPD_FieldName"].ToString()].ToString();
                            }
                            else
                            {
                                StrPDText = result1[0]["PPD_FieldText"].ToString();
                            }

                            // Wrapped pieces after the first go on new buffer lines, indented to
                            // the field's column. The line index goes back after the field and
                            // advances by its piece count once the whole text line is done.
                            string[] strvalue = subWordDrop(StrPDText, int.Parse(result1[0]["PPD_textlengh"].ToString()));
                            string strbfstring = "";
                            intdroplines = strvalue.Length;
                            int tempstrline1 = tempstrline;
                            wordintspace -= 10;
                            intlinefontspace = intlinefontspace - int.Parse(result1[0]["PPD_textlengh"].ToString());
                            for (int i = 0; i < strvalue.Length; i++)
                            {
                                if (strvalue[i] != null && strvalue[i].ToString().Trim() != "")
                                {
                                    if (i != 0)
                                    {
                                        Array.Resize(ref StrDtPrintLine, StrDtPrintLine.Length + 1);
                                        tempstrline++;
                                        if (BlnFrontSpcDB)
                                        {
                                            strbfstring = getspace(intlinefontspace);
                                        }
                                        else if (wordintspace > 0)
                                        {
                                            strbfstring = Strings.Space(wordintspace + 1);
                                        }
                                        else
                                        {
                                            strSpace = Strings.Space(0);
                                        }
                                    }

                                    if (StrDtPrintLine[tempstrline] == null)
                                    {
                                        StrDtPrintLine[tempstrline] = StrDtPrintLine[tempstrline] + strbfstring + GetFont(Fn_Str(Getformat(strvalue[i].ToString(), result1[0]), int.Parse(result1[0]["PPD_textlengh"].ToString()), PaddingType.PadLeft), result1[0], true);
                                    }
                                    else
                                    {
                                        if (i != 0)
                                        {
                                            StrDtPrintLine[tempstrline] = StrDtPrintLine[tempstrline] + strbfstring + Fn_Str(Getformat(strvalue[i].ToString(), result1[0]), int.Parse(result1[0]["PPD_textlengh"].ToString()), PaddingType.PadLeft);
                                        }
                                        else
                                        {
                                            StrDtPrintLine[tempstrline] = StrDtPrintLine[tempstrline] + strSpace + Fn_Str(Getformat(strvalue[i].ToString(), result1[0]), int.Parse(result1[0]["PPD_textlengh"].ToString()), PaddingType.PadLeft);
                                        }
                                    }
                                }
                            }

                            intlinefontspace = 0;
                            tempstrline = tempstrline1;
                        }
                    }
                    tempstrline = tempstrline + intdroplines;
                    linenochk = linenochk + intdroplines;
                    intdroplines = 1;
                    // Paper model 1: after Intdtline lines, and if rows remain, the page is closed
                    // and the title reprinted on the next page.
                    if (IntPaperModel == 1)
                    {
                        if (linenochk >= Intdtline && countrow != pcount)
                        {//Nextpage check
                            // Before Frompage the buffered lines are dropped, so only pages in
                            // range reach the file.
                            if (!FromPageValidate())
                            {
                                Array.Resize(ref StrDtPrintLine, 0);
                            }
                            SubDotMatrixHeader(dtprintPageftdetails, Intpageftline, 5);
                            SubDotMatrixNextPage(1);
                            linenochk = 0;
                            if (!FromPageValidate())
                            {
                                Array.Resize(ref StrDtPrintLine, 0);
                            }
                            IntpageNo++;
                            if (!ToPageValidate())
                            {
                                return;
                            }
                            SubDotMatrixHeader(dtprintPageheddetails, Intpagehedline, 4);

                            if (DefaultText != "")
                            {
                                Array.Resize(ref StrDtPrintLine, StrDtPrintLine.Length + 1);
                                if (intSpcace > 0)
                                {
                                    strSpace = getspace(IntdotDesSpace);
                                }
                                else
                                {
                                    strSpace = getspace(0);
                                }
                                StrDtPrintLine[StrDtPrintLine.Length - 1] = strSpace + DefaultText;
                                linenochk++;

                            }
                            tempstrline = StrDtPrintLine.Length;
                        }
                    }
                    else if (IntPaperModel == 0)
                    {
                        // Paper model 0 uses the footer allowance while more than a page of rows
                        // remains. It then pads to the full detail plus footer height before the
                        // page footer.
                        int tobeadded = 0;
                        int calsnobreaderline = 0;
                        if (!string.IsNullOrEmpty(DefaultText))
                        {
                            calsnobreaderline = 1;
                        }
                        if (dtsales.Rows.Count + RtnCnt + calsnobreaderline - countrow > Intdtline)
                        {
                            tobeadded = Intftline;
                        }
                        if (linenochk >= Intdtline + tobeadded && countrow != pcount)
                        {
                            for (int i = 0; i < Intdtline + Intftline - linenochk; i++)
                            {
                                Array.Resize(ref StrDtPrintLine, StrDtPrintLine.Length + 1);
                                if (intSpcace > 0)
                                {
                                    strSpace = getspace(IntdotDesSpace);
                                }
                                else
                                {
                                    strSpace = getspace(0);
                                }
                                StrDtPrintLine[StrDtPrintLine.Length - 1] = "";
                            }
                            SubDotMatrixHeader(dtprintPageftdetails, Intpageftline, 5);
                            SubDotMatrixNextPage(0);
                            linenochk = 0;
                            if (!FromPageValidate())
                            {
                                Array.Resize(ref StrDtPrintLine, 0);
                            }
                            IntpageNo++;
                            if (!ToPageValidate())
                            {
                                return;
                            }
                            SubDotMatrixHeader(dtprintPageheddetails, Intpagehedline, 4);

                            if (DefaultText != "")
                            {
                                Array.Resize(ref StrDtPrintLine, StrDtPrintLine.Length + 1);
                                if (intSpcace > 0)
                                {
                                    strSpace = getspace(IntdotDesSpace);
                                }
                                else
                                {
                                    strSpace = getspace(0);
                                }
                                StrDtPrintLine[StrDtPrintLine.Length - 1] = strSpace + DefaultText;
                                linenochk++;
                            }
                            tempstrline = StrDtPrintLine.Length;
                        }
                    }
                }
            }

            // Only the last section pads the detail area to its full height and adds the page
            // footer, and not on paper model 2.
            if (IntPaperModel != 2 && RtnCnt == 0)
            {
                if (Intdtline > linenochk)
                {
                    for (int i = 0; i < Intdtline - linenochk; i++)
                    {
                        Array.Resize(ref StrDtPrintLine, StrDtPrintLine.Length + 1);

                        if (intSpcace > 0)
                        {
                            strSpace = getspace(IntdotDesSpace);
                        }
                        else
                        {
                            strSpace = getspace(0);
                        }
                        StrDtPrintLine[StrDtPrintLine.Length - 1] = "";
                    }
                }
                SubDotMatrixHeader(dtprintPageftdetails, Intpageftline, 5);
            }

        }

        /// <summary>
        /// Returns one field as fixed-width text with strSpace in front: right-aligned when
        /// PPD_textalign is 2, otherwise left-aligned. Zeros hidden by PPD_Skipprnt keep the
        /// field's width as spaces, so later columns stay in place.
        /// </summary>
        public string SubDotMatrixDtLine(DataRow result1, DataRow Tranrow)
        {
            PaddingType Padtype = PaddingType.PadLeft;
            string StrLine = "";
            if (int.Parse(result1["PPD_textalign"].ToString()) == 2)
            {
                Padtype = PaddingType.PadRight;
            }
            else
            {
                Padtype = PaddingType.PadLeft;
            }

            if (result1["PPD_FieldType"].ToString() == "Field")
            {
                if (result1["PPD_Skipprnt"].ToString() == "1" && IsNumeric(Tranrow[result1["PPD_FieldName"].ToString()].ToString()))
                {
                    if (decimal.Parse(Tranrow[result1["PPD_FieldName"].ToString()].ToString()) != 0)
                    {
                        StrLine = strSpace + Fn_Str(Getformat(Tranrow[result1["PPD_FieldName"].ToString()].ToString(), result1), int.Parse(result1["PPD_textlengh"].ToString()), Padtype);
                    }
                    else
                    {
                        string wordintspace = getspace(int.Parse(result1["PPD_textlengh"].ToString()), true);
                        StrLine = strSpace + wordintspace;
                    }
                }
                else
                {
                    StrLine = strSpace + Fn_Str(Getformat(Tranrow[result1["PPD_FieldName"].ToString()].ToString(), result1), int.Parse(result1["PPD_textlengh"].ToString()), Padtype);
                }
            }
            else if (result1["PPD_Skipprnt"].ToString() != "0" && dtsalesHeader.Columns.Contains(result1["PPD_Skipprnt"].ToString()))
            {
                if (Convert.ToDouble(dtsalesHeader.Rows[0][result1["PPD_Skipprnt"].ToString()].ToString()) != 0)
                {
                    StrLine = strSpace + Fn_Str(Getformat(result1["PPD_FieldText"].ToString(), result1), int.Parse(result1["PPD_textlengh"].ToString()), Padtype);
                }
                else
                {
                    string wordintspace = getspace(int.Parse(result1["PPD_textlengh"].ToString()), true);
                    StrLine = strSpace + wordintspace;
                }
            }
            else
            {
                StrLine = strSpace + Fn_Str(Getformat(result1["PPD_FieldText"].ToString(), result1), int.Parse(result1["PPD_textlengh"].ToString()), Padtype);
            }
            return StrLine;
        }

        /// <summary>
        /// Paper model 1 feeds the paper footer height as blank lines between pages.
        /// </summary>
        public void SubDotMatrixNextPage(int papermode)
        {
            if (papermode == 1)
            {
                for (int i = 0; i < Intftline; i++)
                {
                    Array.Resize(ref StrDtPrintLine, StrDtPrintLine.Length + 1);
                    StrDtPrintLine[StrDtPrintLine.Length - 1] = "";
                }
            }
        }

        /// <summary>
        /// Writes the buffer. The ~scrollDown~ marker becomes a feed sequence, &lt;~T~&gt; becomes
        /// IntpageNo, and every other line ends with two control characters. Null entries are
        /// written as blank lines, except on paper model 2.
        /// </summary>
        private void Sub_Writefile(string[] StrDtPrintLine)
        {
            int dotmntLine = StrDtPrintLine.Length;
            for (int i = 0; i < dotmntLine; i++)
            {
                if (StrDtPrintLine[i] != null)
                {
                    if (StrDtPrintLine[i].ToString() == "~scrollDown~")
                    {
                        rdr.WriteLine((char)27 + "j" + (char)30);
                    }
                    else if (StrDtPrintLine[i].ToString().Contains("<~T~>"))
                    {
                        rdr.WriteLine(StrDtPrintLine[i].ToString().Replace("<~T~>",IntpageNo.ToString()) + (char)18 + (char)20);
                    }
                    else
                    {
                        rdr.WriteLine(StrDtPrintLine[i].ToString() + (char)18 + (char)20);
                    }
                }
                else
                {
                    if (IntPaperModel != 2)
                    {
                        rdr.WriteLine("");
                    }
                }
            }
        }

        /// <summary>
        /// Pads to maxlenght without cutting; PadRight puts the spaces first. Example: "12.50" at 8
        /// gives "   12.50", and with PadLeft "12.50   ".
        /// </summary>
        private string Fn_Str(string StrValue, int maxlenght, PaddingType Pty)
        {
            string spacestr = "";
            int intspace = 0;
            string StrSpace = "";
            intspace = (maxlenght) - StrValue.Length;
            if (intspace > 0)
            {
                StrSpace = Strings.Space(intspace);
            }
            else
            {
                StrSpace = Strings.Space(0);
            }
            if (Pty == PaddingType.PadRight)
            {
                spacestr = StrSpace + StrValue;
            }
            else
            {
                spacestr = StrValue + StrSpace;
            }
            return spacestr;
        }

        /// <summary>
        /// Writes a rule of maxlenght dashes straight to the open file.
        /// </summary>
        public void PrintLine(int maxlenght)
        {
            int i;
            string StrLine = "";
            for (i = 1; i <= maxlenght; i++)
            {
                StrLine = StrLine + "-";
            }
            rdr.WriteLine(StrLine);
        }
        #endregion
        #region Window Dot Matrix

        /// <summary>
        /// Prints through the Windows dot-matrix driver using the laser layout code. Page breaks
        /// call the driver's new page inside PrintNextpageVaidate, so one pass covers all pages,
        /// and endDoc finishes the job. This path draws no boxes, and DrawLine draws nothing in
        /// this mode.
        /// </summary>
        public void WinDotMatrix(int IntProfile, int IntSeqno, string strprntfor, Graphics g, int intcompanyid, string tranyear, string FrmDate, string Tdate, string PrinterName, float paperheight, float paperwidth, bool landscape, int NoofCopy = 1, int frompage = 0, int topage = 0)
        {
            StrPrintMode = "WD";
            int intsaleid = IntSeqno;
            companyid = intcompanyid;
            StrTranYear = tranyear;
            IntNoofCopy = NoofCopy;
            Frompage = frompage;
            BlnPrintDtl = false;
            Topage = topage;
            SubDataLoad(IntSeqno, strprntfor, IntProfile, FrmDate, Tdate);
            if (dtsalesHeader.Rows.Count == 0)
                return;
            Intprofileid = IntProfile;
            Font fnt = new Font("Arial", 9);
            Lgraph = g;
            mmlaservalue = int.Parse(CurrentY("test", fnt).ToString());
            DotMatrix.VBWinPrint.setPrinter(ref PrinterName);
            DotMatrix.VBWinPrint.setPaperSetting(ref paperwidth, ref paperheight, ref landscape);

            IntpageNo = 1;
            SubLaserfooter(dtprintheddetails, 1);
            linenochk = 0;
            CutYpos = 0;
            if (dtsalesdetails != null && dtsalesdetails.Rows.Count > 0)
            {
                SubLaserPageDetail(null, dtsalesdetails, "", IntSalesworddrop, IntRtnRowCount + IntDcRowCount + IntReplaceRowCount + IntExpRntRowCount + IntOrderRowCount);
            }
            if (dtDCdetails != null && dtDCdetails.Rows.Count > 0)
            {
                intworddroprowcnt = 0;
                intPrintedworddrop = 0;
                intPrintedRecord = 0;
                introwcnt = 0;
                SubLaserPageDetail(null, dtDCdetails, StrDcTitle, IntDcworddrop, IntRtnRowCount + IntExpRntRowCount + IntReplaceRowCount + IntOrderRowCount);
                Strprintsec = "DC";
            }
            if (dtRtndetails != null && dtRtndetails.Rows.Count > 0)
            {
                intworddroprowcnt = 0;
                intPrintedworddrop = 0;
                intPrintedRecord = 0;
                introwcnt = 0;
                SubLaserPageDetail(null, dtRtndetails, StrSRTitle, IntRtnworddrop, IntReplaceRowCount + IntExpRntRowCount + IntOrderRowCount);
                Strprintsec = "SR";
            }
            if (dtExpRtndetails != null && dtExpRtndetails.Rows.Count > 0)
            {
                intworddroprowcnt = 0;
                intPrintedworddrop = 0;
                intPrintedRecord = 0;
                introwcnt = 0;
                SubLaserPageDetail(null, dtExpRtndetails, StrExpRtnTitle, IntExpRtnworddrop, IntReplaceRowCount + IntOrderRowCount);
                Strprintsec = "ESR";
            }
            if (dtReplacementdetails != null && dtReplacementdetails.Rows.Count > 0)
            {
                intworddroprowcnt = 0;
                intPrintedworddrop = 0;
                intPrintedRecord = 0;
                introwcnt = 0;
                SubLaserPageDetail(null, dtReplacementdetails, StrExpTitle, IntReplaceworddrop, IntOrderRowCount);
                Strprintsec = "EX";
            }

            if (dtOrderdetails != null && dtOrderdetails.Rows.Count > 0)
            {
                intworddroprowcnt = 0;
                intPrintedworddrop = 0;
                intPrintedRecord = 0;
                introwcnt = 0;
                SubLaserPageDetail(null, dtOrderdetails, StrOrderTitle, IntOrderworddrop, 0);
                Strprintsec = "ORD";
            }

            if (!BlnPrintDtl)
            {
                SubLaserfooter(dtprintPageheddetails, 4);
            }

            // The footer is checked against Topage and the acknowledgement against Frompage as
            // page 1. Model 2 places the footer at CutYpos.
            if (IntPaperModel != 2)
            {
                if (ToPageValidate())
                {
                    SubLaserfooter(dtprintftdetails, 3);
                }
                IntpageNo = 1;
                if (FromPageValidate())
                {
                    SubLaserfooter(dtprintAckDetails, 6);
                }
            }
            else
            {
                SubLaserfooter(dtprintftdetails, 3, 0, 0, true, CutYpos);
            }
            DotMatrix.VBWinPrint.endDoc();
        }
        #endregion
    }
}
