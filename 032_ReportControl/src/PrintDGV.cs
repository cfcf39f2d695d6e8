using System;
using System.ComponentModel;
using System.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Management;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Forms;
using GarreDor.Common;
using TextBoxWatermarked;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace ReportControl
{
    class PrintDGV
    {

        #region Variables

        /// <summary>
        /// Back end selector holding "L", "P" or "WIN"; the draw helpers test these exact strings,
        /// so any other value draws nothing, and Print_DataGridView sends anything other than "P"
        /// and "WIN" down the PrintDocument path.
        /// </summary>
        private static string StrPrintMode = "L";
        /// <summary>
        /// Graphics for the newest PDF page; pdfAddNewpage replaces it, so every later "P" draw
        /// goes onto the page added last.
        /// </summary>
        private static XGraphics Pgraph;
        /// <summary>
        /// Created for each "P" call and saved to StrPath after the single PrintDoc_PrintPage call
        /// has drawn the report.
        /// </summary>
        private static PdfDocument pdf;
      
        /// <summary>
        /// Graphics of the sheet being printed in "L" mode, taken from PrintPageEventArgs at the
        /// start of each PrintDoc_PrintPage call.
        /// </summary>
        private static Graphics Lgraph;
        /// <summary>
        /// The four formats are built in PrintDoc_BeginPrint: the plain ones align near and the R
        /// ones far, all four centre text vertically in the cell, and the System.Drawing pair trims
        /// overflowing text with an ellipsis.
        /// </summary>
        private static StringFormat StrFormat;
        private static StringFormat StrRFormat;
        private static XStringFormat XStrFormat;
        private static XStringFormat XStrRFormat;
        
        /// <summary>
        /// intitemcnt sets how many trailing items the row loops leave out, because they run while
        /// the index is at most Count - intitemcnt: with 10 items, 1 prints indexes 0 to 9 and 2
        /// prints 0 to 8. Pageheight is the cursor limit that forces a break, TotalWidth the summed
        /// column width, RowPos the next grid row or top-level group, footerPos the footer grid in
        /// progress.
        /// </summary>
        private static int intitemcnt, Pageheight, Pagewidth, PageLwidth, TotalWidth, RowPos, footerPos;
        /// <summary>
        /// True when the next thing drawn must begin with a page header; page breaks set it and
        /// DrawHeader clears it, and the totals line and closing footer text are drawn only while
        /// it is false.
        /// </summary>
        private  static bool NewPage;
        /// <summary>
        /// Printed in the header and compared with _ToPage at page breaks; a group change in the
        /// ledger and pack slip reports restarts it at 1.
        /// </summary>
        private static int PageNo;
        /// <summary>
        /// CellHeight is set from Xspace before each row. RowsPerPage counts rows and groups drawn
        /// while PageNo is 1; PrintDoc_PrintPage skips all footer output while it is still zero.
        /// </summary>
        private static int CellHeight, RowsPerPage;
        
        /// <summary>
        /// Print layout with one entry per printable column in display order, holding left edge,
        /// width, character count, format and alignment; each entry also carries the running page
        /// total of its column.
        /// </summary>
        private static ObservableCollection<LColumnCollection> colIndex = new ObservableCollection<LColumnCollection>();
        private static PrintDocument printDoc;

        /// <summary>
        /// Grid being printed; its items must be DataRowView objects, and whether the default view
        /// has Groups decides between the flat and grouped paths.
        /// </summary>
        private static System.Windows.Controls.DataGrid _grid;
        /// <summary>
        /// Optional per-column settings matched by rd_column_name against a column's
        /// SortMemberPath; when null, every kept column prints as left-aligned text with no
        /// formatter and none is excluded.
        /// </summary>
        private static System.Data.DataTable ColumnProperties;
        private static System.Windows.Media.FormattedText winDetailtext;


        /// <summary>
        /// Report title; besides heading the page, PrintDoc_PrintPage and DrawRow compare it with
        /// the ledger and pack slip titles to pick their grouping rules.
        /// </summary>
        private static string PrintTitle = "";
       /// <summary>
       /// _Strfooter and _Strpaperfooter are printed by FooterPrint after the body, wrapped every
       /// 100 characters.
       /// </summary>
       private static string _SubTitle, _SubTitle1, _CompanyName, _Strfooter, _Strpaperfooter;
        /// <summary>
        /// _SummaryData supplies the totals line through its first row. _GroupDataRowcount holds a
        /// single row whose column j counts the items of nesting level j already printed, so a
        /// group cut by a page break resumes at the right item.
        /// </summary>
        private static DataTable _SummaryData, _GroupDataRowcount;

        private static List<string> SelectedColumns = new List<string>();
        private static List<string> AvailableColumns = new List<string>();

        /// <summary>
        /// Vertical cursor in page units; each PrintDoc_PrintPage call and each added page reset it
        /// to 50, and each drawn line moves it down.
        /// </summary>
        private static int tmpTop=0;
        
        private static List<string> _Footertitle = new List<string>(); // header text for footer grid

        private static bool PrintAllRows = true;
        private static bool FitToPageWidth = true;
        /// <summary>
        /// With _PrintAllPages false, page breaks compare PageNo with _ToPage to stop output;
        /// _FromPage is read only where the totals line and the footer grids are decided.
        /// </summary>
        private static bool _PrintAllPages;
        private static int _FromPage, _ToPage;
       
        /// <summary>
        /// Height of the '=' rules and the footer-grid heading cells, reset to Xspace together with
        /// CellHeight.
        /// </summary>
        private static int HeaderHeight = 0;
        /// <summary>
        /// Set from rh_GrouphdBold; it makes group headings bold and, for FieldOrder "200" rows
        /// with an empty first column, the rest of that row bold as well.
        /// </summary>
        private static bool GroupHeadBold = false;
        /// <summary>
        /// Row height in page units; reset to 20 by each Print_DataGridView call before report_hdr
        /// can raise it.
        /// </summary>
        private static int Xspace = 20;

        //Printfont
        private static System.Drawing.Font Fnt = new System.Drawing.Font("Verdana", 8);
        /// <summary>
        /// Font for "P" mode; bold draws build a new XFont of the same family and size.
        /// </summary>
        private static PdfSharp.Drawing.XFont XFnt = new PdfSharp.Drawing.XFont("Arial", 10);
        /// <summary>
        /// The width of "A" in 8 pt Verdana, rounded up, is the character width that turns column
        /// pixels into character counts: if it measured 6, a 125-wide column gives 125 / 6 = 20.83,
        /// stored as 21.
        /// </summary>
        private static System.Windows.Media.FormattedText Detailtext = new System.Windows.Media.FormattedText("A", System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new System.Windows.Media.Typeface("Verdana"), 8, System.Windows.Media.Brushes.Black);

        //LeftPosition
        private static int tmpLeft = 25;

        //For Lot wise Tearpage Printing
        private static int NoofLinePrePage = 0, IntRowPos = 0, GpRowPos=0,GpRowPos1=0,GpRowPos2=0;
        /// <summary>
        /// Answer from the confirm prompt. False makes a change of ledger code or Bat_GodownId
        /// start a fresh page numbered 1; true keeps printing on the same page and marks the first
        /// row of each new code bold.
        /// </summary>
        private static bool PrintContinuePage = false;
        /// <summary>
        /// Last vcd_ledgercode or Bat_GodownId value seen; empty means none yet, which DrawRow
        /// treats as a start and prints bold.
        /// </summary>
        private static string GroupCode = "";
        /// <summary>
        /// When true, cells are read by the column's position index instead of by its
        /// bracket-stripped SortMemberPath.
        /// </summary>
        private static Boolean _UseColumnIndex = false;
        /// <summary>
        /// False turns DrawRectangle into a no-op, so no cell borders or heading shading appear in
        /// any mode.
        /// </summary>
        private static bool _Drawline = false;
        private static bool IsPreview = false, IsSubtotal = false;
        private static List<System.Windows.Controls.DataGrid> _Footergrid; // for other grids(summary) to print
        /// <summary>
        /// Typeface name for "WIN" text, read from the WindowsPrintFont setting on each call and
        /// also used to measure that mode's character width.
        /// </summary>
        private static string WinFont = "Roman 12cpi";

        /// <summary>
        /// Side-by-side splitting in "L" mode: RowSplitCount is how many column blocks share one
        /// sheet, CurRowSplitCount how many blocks on the current sheet are already full, and
        /// RowleftPosting the horizontal shift added to cell drawing for the current block.
        /// </summary>
        private static int CurRowSplitCount = 0, RowSplitCount = 0, RowleftPosting = 0;

        #endregion

        /// <summary>
        /// Factor GetMMValue applies to "WIN" coordinates; an x of 100 becomes 26.46.
        /// </summary>
        private static double mmvalue = 0.2646;
                
        /// <summary>
        /// Rebuilds colIndex from the grid and returns the headers of the columns it kept. It also
        /// resets TotalWidth, tmpLeft and the split state, so it has to run before page setup,
        /// which reads TotalWidth and tmpLeft. An exception ends the scan and returns the headers
        /// gathered so far.
        /// </summary>
        public static List<string> GetSelectedColumns()
        {
            
            List<string> strReturn = new List<string>();
            TotalWidth = 0; tmpLeft = 25; CurRowSplitCount = 0; RowleftPosting = 0;
                                                   
            // Character width for the detail font; "WIN" mode replaces it with the width of "A" in
            // WinFont at 12 pt.
            int widthpxc = Convert.ToInt16(Math.Ceiling(Detailtext.WidthIncludingTrailingWhitespace));
            if (StrPrintMode == "WIN")
            {
                winDetailtext = new System.Windows.Media.FormattedText("A", System.Globalization.CultureInfo.CurrentCulture,
                                        System.Windows.FlowDirection.LeftToRight, new System.Windows.Media.Typeface(WinFont), 12, System.Windows.Media.Brushes.Black);
              widthpxc = Convert.ToInt16(Math.Ceiling(winDetailtext.WidthIncludingTrailingWhitespace)); 

            }
            colIndex.Clear();

            string coldatatype, colalignment, colformat, colsumoption;
            int colsize, txtwidth;
            DataRow[] drcol;
            string colsortmember;
            try
            {
                // Display order, not Columns order, fixes left-to-right placement and therefore
                // the left edges.
                foreach (DataGridColumn col in _grid.Columns.OrderBy(x => x.DisplayIndex))
                {
                    coldatatype = "string"; colalignment = "left";
                    colformat = ""; colsumoption = "";
                    // Columns 20 or narrower, hidden columns and columns PrintAllowed rejects are
                    // left out of the layout entirely.
                    if (col.Width.DisplayValue > 20 && col.Visibility == Visibility.Visible && PrintAllowed(col.SortMemberPath))
                    {
                        // The character count always comes from the rendered width, whatever the
                        // width's unit type.
                        colsize = Convert.ToInt16(col.Width.DisplayValue / widthpxc);
                        strReturn.Add(col.Header.ToString());

                        // Fixed widths use the declared Value; Auto and Star widths use the
                        // rendered width, since for those Value is not a pixel size.
                        txtwidth = (col.Width.UnitType != DataGridLengthUnitType.Auto && col.Width.UnitType != DataGridLengthUnitType.Star) ? (int)col.Width.Value : (int)col.Width.DisplayValue;
                        if (ColumnProperties != null)
                        {
                            // The first matching settings row supplies type, alignment, format and
                            // sum operation; with no match the string and left defaults set above
                            // stay.
                            drcol = ColumnProperties.Select(" rd_column_name='" + col.SortMemberPath + "'");
                            if (drcol != null && drcol.Length > 0)
                            {

                                coldatatype = drcol[0]["rd_column_type"].ToString();
                                colalignment = drcol[0]["rd_column_align"].ToString();
                                colformat = drcol[0]["rd_column_format"].ToString();
                                colsumoption = drcol[0]["rd_sumoperations"].ToString();
                            }
                        }
                        else
                        {
                            coldatatype = "String";
                            colalignment = "left";
                            colformat = "";
                        }
                        // Strips indexer brackets so a path such as "[Qty]" can be used as a
                        // DataRowView column name.
                        colsortmember = col.SortMemberPath.ToString().Replace("[", "").Replace("]", "");
                        // Each entry gets the current tmpLeft as its left edge and a zero starting
                        // total. Example: widths 100 and 150 give left edges 25 and 125,
                        // TotalWidth 250 and a final tmpLeft of 275.
                        colIndex.Add(new LColumnCollection(_grid.Columns.IndexOf(col), col.DisplayIndex, col.Header.ToString(), colsize, coldatatype, colalignment, colformat, colsortmember, tmpLeft, txtwidth, colsumoption, 0));
                        tmpLeft += txtwidth;
                        if (col.Width.UnitType != DataGridLengthUnitType.Auto && col.Width.UnitType != DataGridLengthUnitType.Star)
                            TotalWidth += (int)col.Width.Value;
                        else
                            TotalWidth += (int)col.Width.DisplayValue;
                    }
                }
            }
            catch (Exception ex)
            {

                return strReturn;
            }
            return strReturn;
        }

        /// <summary>
        /// Returns false only when the matching settings row has rd_print_allowed equal to "0"; no
        /// settings table, no matching row or any other value lets the column print.
        /// </summary>
        private static bool PrintAllowed(string columnname)
        {
            bool blnallowed = true;
            if (ColumnProperties != null)
            {
                DataRow[] drcol = ColumnProperties.Select(" rd_column_name='" + columnname + "'");
                if (drcol != null && drcol.Length > 0 && drcol[0]["rd_print_allowed"].ToString().Equals("0"))
                {
                    blnallowed = false;
                }
            }
            return blnallowed;
        }

        /// <summary>
        /// Main method used to Print
        /// </summary>
        /// <param name="dgv1">Datagridview to print want to print</param>
        /// <param name="Properties">Datatable type column configurations</param>
        /// <param name="ReportTitle">Main Report title for print</param>
        /// <param name="SubTitle">Subtitle for print datagridview</param>
        /// <param name="SummaryData">Summary / footer datatable</param>
        /// <param name="StrPrinter">Want to specify specifi printer name</param>
        public static void Print_DataGridView(System.Windows.Controls.DataGrid dgv1, DataTable Properties, string ReportTitle, string SubTitle, DataTable SummaryData,
            string StrPrinter = "", bool blnview = true, bool PrintAllPages = true, int FromPage = 0, int ToPage = 0, short NoofCopy = 1,
            bool UseColumnIndex = false, string Strfooter = "", List<System.Windows.Controls.DataGrid> FooterGrid = null, string strPrintMode = "L",
            string StrPath = "", int Intitemcnt = 1, List<string> Footertitle = null, string Papersize = "A4", string CompanyName = "",
            string paperfooter = "", int ReportId = 0, string SubTitle1 = "",int PageSplit=0)

        {

            try
            {
                // Split state from an earlier report is cleared before PageSplit is applied.
                CurRowSplitCount = 0;
                RowleftPosting = 0; 
                RowSplitCount = 0;
                RowSplitCount = PageSplit;
                // Two report titles change group handling: "Ledger Report" always, the pack slip
                // titles only when GodownWisePackSlip is "1". Both then turn off side-by-side
                // splitting, clear GroupCode and ask the user, storing the answer in
                // PrintContinuePage, which PrintDoc_PrintPage and DrawRow read whenever the group
                // value changes.
                if (ReportTitle == "Ledger Report")
                {
                    GroupCode = "";
                    RowSplitCount = 0;
                    PrintContinuePage =AppMessages.DisplayConfirmMessage("Continue Page", "Continue Page", "Do you want print Continue Page?", "yes");
                }
                else if (ReportTitle == "Pack Slip Report" || ReportTitle == "Pack Slip Report - Duplicate Copy")
                {
                    if (GlobalVariables.GetConfiguration("GodownWisePackSlip").Equals("1"))
                    {
                        GroupCode = "";
                        RowSplitCount = 0;
                        PrintContinuePage = AppMessages.DisplayConfirmMessage("Continue Page", "Continue Page", "Do you want print Continue Page?", "No");
                    }
                }
                Xspace = 20;
                WinFont = GlobalVariables.GetConfiguration("WindowsPrintFont").ToString();
                _CompanyName = CompanyName;
                StrPrintMode = strPrintMode; ;
                _PrintAllPages = PrintAllPages;
                _FromPage = FromPage;
                _ToPage = ToPage;
                IsPreview = blnview;
                _grid = dgv1;

                ColumnProperties = Properties;
                _SubTitle = SubTitle;
                _SubTitle1 = SubTitle1;
                // A null second subtitle becomes empty so DrawHeader's empty check skips that
                // line.
                if (_SubTitle1 == null)
                {
                    _SubTitle1 = "";
                }
                _Strfooter = Strfooter;
                _Strpaperfooter = paperfooter;
                PrintTitle = ReportTitle;
                _UseColumnIndex = UseColumnIndex;
                intitemcnt = Intitemcnt;
                _SummaryData = SummaryData;
                PrintAllRows = true;
                FitToPageWidth = false;
                _Footergrid = FooterGrid;
                _Footertitle = Footertitle;


                IntRowPos = 0;
                // The layout is built first because TotalWidth and tmpLeft decide the split limit,
                // the orientation and the margin below.
                SelectedColumns = GetSelectedColumns();
                RowsPerPage = 0;
                printDoc = new PrintDocument();
                PrinterSettings settings = new PrinterSettings();
                

                PrintPreviewDialog DlgPrintPreview;

                // PaperSize takes hundredths of an inch; any name other than Legal, Letter or A3
                // gives A4 portrait at 827 by 1169.
                PaperSize custompaper = null;
                if (Papersize == "Legal")
                {
                    custompaper = new PaperSize("Legal", 850, 1400);
                    custompaper.RawKind = (int)PaperKind.Legal;
                }
                else if (Papersize == "Letter")
                {
                    custompaper = new PaperSize("Letter", 850, 1100);
                    custompaper.RawKind = (int)PaperKind.Letter;
                }
                else if (Papersize == "A3")
                {

                    custompaper = new PaperSize("A3", 1169, 1653);
                    custompaper.RawKind = (int)PaperKind.A3;

                }
                else
                {
                    custompaper = new PaperSize("A4Portrait", 827, 1169);
                    custompaper.RawKind = (int)PaperKind.A4;

                }
                printDoc.DefaultPageSettings.PaperSize = custompaper;
                printDoc.DefaultPageSettings.Landscape = false;
                if (RowSplitCount > 0)
                {
                    // The number of slices is limited by how many times the total column width
                    // fits the paper width. A TotalWidth of 0, when no column qualified, throws
                    // and reaches the caller.
                    int pagecnt = printDoc.DefaultPageSettings.PaperSize.Width / TotalWidth;
                    // Example: an A4 width of 827 and TotalWidth 400 give 2, so a PageSplit of 3
                    // shows the limit and returns before anything is printed.
                    if (RowSplitCount > pagecnt)
                    {
                        AppMessages.DisplayAlertMessage("Max Page Split Count:" + pagecnt);
                        return;
                    }
                }
                DlgPrintPreview = new PrintPreviewDialog()
                {
                    Document = printDoc
                };
                var toolStrip = DlgPrintPreview.PrintPreviewControl.Controls.Find("toolStrip1", true);


                // Columns wider than the paper turn the page to landscape, and then the usable
                // height comes from the paper width: 827 - 100 = 727 on A4 instead of 1169 - 100 =
                // 1069 in portrait.
                if (TotalWidth > printDoc.DefaultPageSettings.PaperSize.Width)
                {
                    printDoc.DefaultPageSettings.Landscape = true;
                    printDoc.DefaultPageSettings.Margins.Top = tmpLeft;
                    Pageheight = printDoc.DefaultPageSettings.PaperSize.Width - 100;
                }
                else
                {
                    printDoc.DefaultPageSettings.Margins.Left = tmpLeft;
                    Pageheight = printDoc.DefaultPageSettings.PaperSize.Height - 100;
                }

                // The handlers are detached again after a cancelled preview or after printing to a
                // named printer.
                printDoc.BeginPrint += new PrintEventHandler(PrintDoc_BeginPrint);
                printDoc.PrintPage += new PrintPageEventHandler(PrintDoc_PrintPage);

                string LaserPrint = "1";
                GroupHeadBold = false;
                try
                {
                    // Reads the report_hdr settings for this ReportId: bold group headings,
                    // whether cell lines are drawn, and a fixed row count per page. Any failure is
                    // ignored and the defaults stay; NoofLinePrePage is not reset here, so without
                    // a row it keeps its earlier value.
                    DataTable dtlaserset = new DatabaseUtil().ExecuteQuery("Select rh_laserlintPrnt,rh_prntlneSps,isnull(rh_GrouphdBold,0) rh_GrouphdBold,rh_NoofPrntline from report_hdr where rh_report_id='" + ReportId + "'", false);
                    if (dtlaserset != null && dtlaserset.Rows.Count > 0)
                    {
                        GroupHeadBold =  dtlaserset.Rows[0]["rh_GrouphdBold"].ToString() == "1" ? true : false;
                        LaserPrint = dtlaserset.Rows[0]["rh_laserlintPrnt"].ToString() == "1" ? "1" : "0";
                        Xspace += CommonUtil.ConvertToInt(dtlaserset.Rows[0]["rh_laserlintPrnt"].ToString());
                        // A positive value makes the flat path break after that many rows per page
                        // and print page totals.
                        NoofLinePrePage = CommonUtil.ConvertToInt(dtlaserset.Rows[0]["rh_NoofPrntline"].ToString());
                    }
                }
                catch { };

                if (LaserPrint == "0")
                {
                    _Drawline = false;
                }
                else
                {
                    _Drawline = true;
                }

                // "P" and "WIN" run the page handlers once with null arguments; their page breaks
                // add pages inline instead of returning, so that one PrintDoc_PrintPage call emits
                // the report. The first PDF page has to exist before any drawing starts.
                if (StrPrintMode == "P")
                {
                    pdf = new PdfDocument();
                    pdfAddNewpage();
                    PrintDoc_BeginPrint(null, null);
                    PrintDoc_PrintPage(null, null);
                    pdf.Save(StrPath);
                }
                else if (StrPrintMode == "WIN")
                {

                    // The printer name and a fixed paper setting are passed by reference to
                    // DotMatrix.VBWinPrint before drawing, and endDoc closes the job after the
                    // single page-handler call.
                    DotMatrix.VBWinPrint.setPrinter(ref StrPrinter);
                    float pgwidth = 209;
                    float pgheight = 305;
                    bool pglandscape = false;

                    DotMatrix.VBWinPrint.setPaperSetting(ref pgwidth, ref pgheight, ref pglandscape);

                    PrintDoc_BeginPrint(null, null);
                    PrintDoc_PrintPage(null, null);
                    DotMatrix.VBWinPrint.endDoc();

                }
                else
                {
                    // PrintDocument path. When blnview is set, the preview renders through the
                    // same handlers; PrintDoc_BeginPrint resets the row and page counters, so the
                    // document can be rendered again afterwards for the printer.
                    DlgPrintPreview.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                    if (blnview)
                    {
                        using (var printPreview = new CoolPrintPreviewDialog())
                        {
                            printPreview.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                            printPreview.Document = printDoc;                            
                            // Any result other than OK leaves without printing.
                            if (printPreview.ShowDialog() != DialogResult.OK)
                             {
                                printDoc.BeginPrint -= new PrintEventHandler(PrintDoc_BeginPrint);
                                printDoc.PrintPage -= new PrintPageEventHandler(PrintDoc_PrintPage);
                                return;
                            }
                        }
                    }
                    // This method sends the job to a printer only when a printer name is given,
                    // with NoofCopy copies.
                    if (StrPrinter != "")
                    {
                        printDoc.PrinterSettings.PrinterName = StrPrinter;
                        printDoc.PrinterSettings.Copies = NoofCopy;
                        printDoc.Print();
                        printDoc.BeginPrint -= new PrintEventHandler(PrintDoc_BeginPrint);
                        printDoc.PrintPage -= new PrintPageEventHandler(PrintDoc_PrintPage);
                    }
                }

            }
            catch (Exception ex)
            { throw; } 
        }

        /// <summary>
        /// Adds a PDF page sized with the same numbers as the PrintDocument paper, so the
        /// coordinates computed for System.Drawing are reused as they are, and points Pgraph at it.
        /// It needs the printDoc page settings already filled in by Print_DataGridView.
        /// </summary>
        private static void pdfAddNewpage()
        {
            PdfPage newpage = pdf.AddPage();
            newpage.Height = (XUnit)printDoc.DefaultPageSettings.PaperSize.Height;
            newpage.Width = (XUnit)printDoc.DefaultPageSettings.PaperSize.Width;
            if (printDoc.DefaultPageSettings.Landscape)
            {
                newpage.Orientation = PdfSharp.PageOrientation.Landscape;
            }
            else
            {
                newpage.Orientation = PdfSharp.PageOrientation.Portrait;
                newpage.TrimMargins.Top = 5;
            }
            XGraphics gfx = XGraphics.FromPdfPage(newpage);
            Pgraph = gfx;

        }
        /// <summary>
        /// Prepares a pass over the grid: builds the four string formats, replaces the group
        /// counter table with an empty one whose columns PrintDoc_PrintPage adds, and resets page
        /// number, row, footer and group positions so that preview and print both start from the
        /// first row.
        /// </summary>
        private static void PrintDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            try
            {

                StrFormat = new StringFormat();
                StrFormat.Alignment = StringAlignment.Near;
                StrFormat.LineAlignment = StringAlignment.Center;
                StrFormat.Trimming = StringTrimming.EllipsisCharacter;
                StrRFormat = new StringFormat();
                StrRFormat.Alignment = StringAlignment.Far;
                StrRFormat.LineAlignment = StringAlignment.Center;
                StrRFormat.Trimming = StringTrimming.EllipsisCharacter;
                XStrFormat = new XStringFormat();
                XStrFormat.Alignment = XStringAlignment.Near;
                XStrFormat.LineAlignment = XLineAlignment.Center;
                XStrRFormat = new XStringFormat();
                XStrRFormat.Alignment = XStringAlignment.Far;
                XStrRFormat.LineAlignment = XLineAlignment.Center;
                _GroupDataRowcount = new System.Data.DataTable();
                _GroupDataRowcount.Clear();
                _GroupDataRowcount.Columns.Clear();
                CellHeight = 0;
                RowsPerPage = 0;
                PageNo = 1;
                NewPage = true;
                IsSubtotal = false;
                RowPos = 0;
                footerPos = 0;
                GpRowPos2 = 0; GpRowPos1 = 0; GpRowPos = 0;
            }
            catch (Exception ex) { }
        }


        /// <summary>
        /// Draws as much of the report as fits. In "L" mode PrintDocument calls it once per sheet;
        /// a page break sets HasMorePages and returns before the pending row is counted, and the
        /// next call resumes from RowPos, footerPos and the group counters. In "P" and "WIN" it
        /// runs once and adds pages itself. After the body come the totals line, any footer grids
        /// and the footer text. Exceptions are caught and end the call with whatever was drawn so
        /// far.
        /// </summary>
        private static void PrintDoc_PrintPage(object sender, PrintPageEventArgs e)
        {

            try
            {

                // Only "L" calls carry event args; "P" and "WIN" pass null, so their branches
                // never touch e.
                if (StrPrintMode == "L")
                {

                    Lgraph = e.Graphics;

                }
                // Top margin for this call; the header starts here.
                tmpTop = 50;

                // A null default view skips the body, leaves RowsPerPage at zero and so skips all
                // footer output as well.
                ICollectionView view = CollectionViewSource.GetDefaultView(_grid.ItemsSource);
                if (view != null)
                {
                    string columnname = "";
                    // Counter columns are added on the first call only, while the table has no row
                    // yet: one per grouping level plus one, each starting at 0. Two
                    // GroupDescriptions give Column0 to Column2.
                    if (view.Groups != null && _GroupDataRowcount.Rows.Count != 1)
                    {
                        for (int j = 0; j < view.GroupDescriptions.Count + 1; j++)
                        {
                            columnname = "Column" + j.ToString();
                            _GroupDataRowcount.Columns.Add(columnname, typeof(int));
                            _GroupDataRowcount.Columns[j].DefaultValue = 0;
                        }
                        _GroupDataRowcount.Rows.Add();
                    }
                    if (view.Groups == null)
                    {

                        // Flat path: each item is cast to DataRowView, so the grid must be bound
                        // to a DataView or DataTable.
                        while (RowPos <= _grid.Items.Count - intitemcnt)  // Normal Table
                        {
                            System.Data.DataRowView GridRow = (System.Data.DataRowView)_grid.Items[RowPos];
                            CellHeight = Xspace;
                            HeaderHeight = Xspace;
                            // Breaks when the next row would reach Pageheight, or when a fixed row
                            // count is set and this row exceeds it: with NoofLinePrePage 30, page
                            // 1 breaks at index 30, so exactly 30 rows sit on it.
                            if (tmpTop + CellHeight >= Pageheight || (NoofLinePrePage > 0 && PageNo * NoofLinePrePage < (RowPos + 1)))
                            {
                                NewPage = true;

                                // Page totals go under the last row of the page being closed,
                                // before PageNo changes.
                                if (NoofLinePrePage > 0)
                                {
                                    DrawPageTotal();
                                }
                                PageNo++;
                                if (StrPrintMode == "L")
                                {
                                    // Past _ToPage the job ends here, so this row and all later
                                    // ones are dropped.
                                    if (!_PrintAllPages && PageNo > _ToPage)
                                    {
                                        e.HasMorePages = false;
                                        return;
                                    }
                                    else
                                    {
                                        // Side by side: until RowSplitCount blocks are full, the
                                        // next block starts at the top of the same sheet, shifted
                                        // right past the last column. With RowSplitCount 2 the
                                        // first overflow opens a second block and the second
                                        // overflow requests a new sheet.
                                        if (RowSplitCount > 0)
                                        {
                                            CurRowSplitCount++;

                                            if (RowSplitCount == CurRowSplitCount)
                                            {
                                                RowleftPosting = 0;
                                                CurRowSplitCount = 0;
                                                e.HasMorePages = true;
                                                return;
                                            }
                                            LColumnCollection _last = colIndex.Last();

                                            // The shift grows by the right edge of the last column
                                            // minus 15; with that column at left 300 and width
                                            // 100, the next block starts 385 further right.
                                            RowleftPosting += _last.ColumnLefts + _last.ColumnWidths - 15;
                                            tmpTop = 50;
                                            DrawHeader(false, true);
                                            // The block stays on the same sheet, so the page
                                            // number taken above is given back.
                                            PageNo--;
                                            DrawRow(GridRow);
                                            tmpTop += CellHeight;
                                        }
                                        else
                                        {
                                            // Returning before RowPos++ leaves this row to be
                                            // drawn first on the next sheet.
                                            e.HasMorePages = true;
                                            return;
                                        }
                                    }
                                }
                                else if (StrPrintMode == "P")
                                {
                                    // Past _ToPage no page is added, and the rows that follow are
                                    // consumed without being drawn because the cursor stays beyond
                                    // Pageheight.
                                    if (_PrintAllPages || PageNo <= _ToPage)
                                    {
                                        pdfAddNewpage();
                                        tmpTop = 50;

                                        if (NewPage)
                                        {
                                            DrawHeader(false, false);
                                        }
                                        DrawRow(GridRow);
                                        tmpTop += CellHeight;
                                    }
                                }
                                else if (StrPrintMode == "WIN")
                                {
                                    if (_PrintAllPages || PageNo <= _ToPage)
                                    {
                                        DotMatrix.VBWinPrint.newPage();
                                        tmpTop = 50;

                                        if (NewPage)
                                        {
                                            DrawHeader(false, false);
                                        }
                                        DrawRow(GridRow);
                                        tmpTop += CellHeight;
                                    }

                                }

                            }
                            else
                            {

                                // Regular row: the header comes first when a break is pending.
                                if (NewPage)
                                {
                                    DrawHeader(false, false);
                                }
                                // Ledger report: when vcd_ledgercode changes and PrintContinuePage
                                // is false, the new code starts on a new page numbered 1.
                                if (PrintTitle == "Ledger Report")
                                {
                                    if (GroupCode != "" && GroupCode != GridRow["vcd_ledgercode"].ToString())
                                    {
                                        if (!PrintContinuePage)
                                        {
                                            NewPage = true;
                                            PageNo = 1;
                                            if (StrPrintMode == "L")
                                            {
                                                if (!_PrintAllPages && PageNo > _ToPage)
                                                {

                                                    e.HasMorePages = false;
                                                }
                                                else
                                                {
                                                    e.HasMorePages = true;
                                                }
                                                // GroupCode is updated before returning so that on
                                                // the next sheet this row no longer counts as a
                                                // change and is printed under the new header.
                                                GroupCode = GridRow["vcd_ledgercode"].ToString();
                                                return;
                                            }
                                            else if (StrPrintMode == "P")
                                            {

                                                // In "P" and "WIN" the new page is added here and
                                                // the row falls through to DrawRow below.
                                                if (_PrintAllPages || PageNo <= _ToPage)
                                                {
                                                    pdfAddNewpage();
                                                    tmpTop = 50;
                                                    GroupCode = GridRow["vcd_ledgercode"].ToString();
                                                    if (NewPage)
                                                    {
                                                        DrawHeader(false, false);
                                                    }
                                                }

                                            }
                                            else if (StrPrintMode == "WIN")
                                            {
                                                if (_PrintAllPages || PageNo <= _ToPage)
                                                {
                                                    DotMatrix.VBWinPrint.newPage();

                                                    tmpTop = 50;
                                                    GroupCode = GridRow["vcd_ledgercode"].ToString();
                                                    if (NewPage)
                                                    {
                                                        DrawHeader(false, false);
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }
                                else if (PrintTitle == "Pack Slip Report" || PrintTitle == "Pack Slip Report - Duplicate Copy")
                                {
                                    if (GlobalVariables.GetConfiguration("GodownWisePackSlip").Equals("1"))
                                    {

                                        // Same break rule as the ledger report, keyed on
                                        // Bat_GodownId and applied only when GodownWisePackSlip is
                                        // "1".
                                        if (GroupCode != "" && GroupCode != GridRow["Bat_GodownId"].ToString())
                                        {
                                            if (!PrintContinuePage)
                                            {

                                                NewPage = true;
                                                PageNo = 1;
                                                if (StrPrintMode == "L")
                                                {

                                                    if (!_PrintAllPages && PageNo > _ToPage)
                                                    {

                                                        e.HasMorePages = false;
                                                    }
                                                    else
                                                    {
                                                        e.HasMorePages = true;
                                                    }
                                                    GroupCode = GridRow["Bat_GodownId"].ToString();
                                                    return;
                                                }
                                                else if (StrPrintMode == "P")
                                                {

                                                    if (_PrintAllPages || PageNo <= _ToPage)
                                                    {
                                                        pdfAddNewpage();
                                                        tmpTop = 50;
                                                        GroupCode = GridRow["Bat_GodownId"].ToString();
                                                        if (NewPage)
                                                        {
                                                            DrawHeader(false, false);
                                                        }
                                                    }

                                                }
                                                else if (StrPrintMode == "WIN")
                                                {
                                                    if (_PrintAllPages || PageNo <= _ToPage)
                                                    {
                                                        DotMatrix.VBWinPrint.newPage();

                                                        tmpTop = 50;
                                                        GroupCode = GridRow["Bat_GodownId"].ToString();
                                                        if (NewPage)
                                                        {
                                                            DrawHeader(false, false);
                                                        }
                                                    }

                                                }
                                            }
                                            else
                                            {
                                                // Continuing on the same page, a ColorMode "99" row
                                                // at a godown change gets a blank line and a full
                                                // header before it; the row must have a ColorMode
                                                // column here.
                                                if (GridRow["ColorMode"].ToString() == "99" && PrintContinuePage && NewPage == false)
                                                {
                                                    tmpTop += CellHeight;
                                                    DrawHeader(false, false);
                                                }
                                            }
                                        }
                                    }
                                }
                                // DrawRow also updates GroupCode and, with a fixed row count, the
                                // page totals.
                                DrawRow(GridRow);
                                tmpTop += CellHeight;
                            }
                            // RowsPerPage grows only while the first page is being drawn.
                            RowPos++;
                            if (PageNo == 1)
                            {
                                RowsPerPage++;
                            }
                        }

                    }

                    else //Group rows
                    {
                        // Resuming: RowPos points one past the group that was in progress, so when
                        // that group's item count differs from its saved counter, RowPos steps
                        // back to finish it. Example: a group of 12 rows cut after 7 has counter
                        // 7, so it is taken again and resumes at its row 7.
                        if (RowPos > 0)
                        {
                            System.Windows.Data.CollectionViewGroup GridRow1 = (System.Windows.Data.CollectionViewGroup)_grid.Items.Groups[RowPos - 1];
                            if (!IsSubtotal)
                            {
                                if (GridRow1.Items.Count != CommonUtil.ConvertToInt(_GroupDataRowcount.Rows[0][0].ToString()))
                                {
                                    RowPos--;
                                }
                            }
                            else
                            {
                                if (GridRow1.Items.Count != CommonUtil.ConvertToInt(_GroupDataRowcount.Rows[0][0].ToString()))
                                {
                                    RowPos--;
                                }
                            }
                        }


                        // Grouped path: one top-level group per iteration.
                        while (RowPos <= _grid.Items.Groups.Count - 1)
                        {

                            System.Windows.Data.CollectionViewGroup GridRow = (System.Windows.Data.CollectionViewGroup)_grid.Items.Groups[RowPos];
                            CellHeight = Xspace;
                            HeaderHeight = Xspace;
                            // A break before the group starts: RowPos moves past it so that the
                            // step-back above brings it back on the next sheet.
                            if (GrpNewpage(e) == true)
                            {
                                RowPos += 1;
                                return;

                            }


                            if (NewPage)
                            {
                                DrawHeader(false, false);
                            }
                            PrintGroupDetail(e, GridRow, 0);


                            RowPos++;
                            if (PageNo == 1)
                            {
                                RowsPerPage++;
                            }

                            // An unfinished group means a new sheet was requested inside it, and
                            // RowPos has already moved past it for the resume step-back; a
                            // finished group clears the counter for the next one.
                            if (GridRow.Items.Count != CommonUtil.ConvertToInt(_GroupDataRowcount.Rows[0][0].ToString()))
                            {
                                return;
                            }
                            _GroupDataRowcount.Rows[0][0] = "0";
                        }


                    }
                }
                // Nothing printed on page 1 means no totals line, footer grids or footer text.
                if (RowsPerPage == 0)
                {
                    return;
                }
                // The totals line is drawn only when no break is pending and, for a page range,
                // the current page lies inside it.
                if (!NewPage && (_PrintAllPages || (!_PrintAllPages && _FromPage <= PageNo && _ToPage >= PageNo)))
                {
                    DrawFooter(RowsPerPage);
                }

                // Footer grids print one after another; footerPos marks the grid in progress and
                // IntRowPos the row inside it, both kept across calls.
                if (_Footergrid != null && _Footergrid.Count > 0)
                {
                    string _strDesp = "";
                    while (footerPos <= _Footergrid.Count - 1)
                    {

                        if (_Footertitle != null)
                        {
                            _strDesp = _Footertitle[footerPos];
                        }
                        System.Windows.Controls.DataGrid CurrFootergrid = _Footergrid[footerPos];

                        // Outside "L", a grid that would not fit whole, counting its title and
                        // heading lines, moves to a new page first. Example: tmpTop 900, 5 items
                        // and CellHeight 20 give 900 + 7 * 20 = 1040, which fits under 1069. In
                        // "L" there is no pre-check; DrawFooterSummary breaks inside the grid
                        // instead.
                        if (tmpTop + ((CurrFootergrid.Items.Count + 2) * CellHeight) >= Pageheight && StrPrintMode != "L")
                        {
                            NewPage = true;
                            PageNo++;
                            if (StrPrintMode == "P")
                            {

                                if (_PrintAllPages || PageNo <= _ToPage)
                                {
                                    pdfAddNewpage();
                                    tmpTop = 50;

                                    if (NewPage)
                                    {
                                        DrawHeader(true, false);
                                    }
                                    // A grid that finished without a break clears IntRowPos so the
                                    // next grid starts at its first row.
                                    DrawFooterSummary(CurrFootergrid, RowsPerPage, _strDesp, e);
                                    //if grid  printing complete  then folower the below if condition
                                    if (!NewPage)
                                    {
                                        IntRowPos = 0;
                                    }

                                    if (IntRowPos > CurrFootergrid.Items.Count - intitemcnt)
                                    {
                                        IntRowPos = 0;
                                        footerPos += 1;
                                    }
                                }

                            }
                            else if (StrPrintMode == "WIN")
                            {
                                if (_PrintAllPages || PageNo <= _ToPage)
                                {

                                    DotMatrix.VBWinPrint.newPage();
                                    tmpTop = 50;

                                    if (NewPage)
                                    {
                                        DrawHeader(true, false);
                                    }
                                    DrawFooterSummary(CurrFootergrid, RowsPerPage, _strDesp, e);
                                    //if grid  printing complete  then folower the below if condition
                                    if (!NewPage)
                                    {
                                        IntRowPos = 0;
                                    }

                                    if (IntRowPos > CurrFootergrid.Items.Count - intitemcnt)
                                    {
                                        IntRowPos = 0;
                                        footerPos += 1;
                                    }

                                }

                            }

                        }
                        else
                        {
                            if (_PrintAllPages || (!_PrintAllPages && _FromPage <= PageNo && _ToPage >= PageNo))
                            {
                                if (NewPage)
                                {
                                    DrawHeader(true, false);
                                }

                                // An "L" sheet filled inside the grid: return and resume from
                                // IntRowPos on the next sheet, where the grid's title and heading
                                // row are drawn again.
                                if (!DrawFooterSummary(CurrFootergrid, RowsPerPage, _strDesp, e))
                                {
                                    return;
                                }

                                //if grid  printing complete  then folower the below if condition
                                if (!NewPage)
                                {
                                    IntRowPos = 0;
                                }
                            }
                        }

                        // The next grid is started only when no break is pending.
                        if (!NewPage)
                        {
                            footerPos += 1;
                        }

                    }
                }

                // The closing text is written only when no break is pending.
                if (!NewPage)
                {
                    FooterPrint();
                }

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Writes the closing lines at the cursor: page totals when rows per page are fixed, the
        /// report footer and the paper footer wrapped into 100-character lines at x 50, and, if
        /// RPTUNMAETIMEPRINT is "1", the user name and print time. Only "WIN" checks for room first
        /// and opens a new page with a header without column headings.
        /// </summary>
        private static void FooterPrint()
        {

            if (StrPrintMode == "WIN" && tmpTop + CellHeight >= Pageheight)
            {
                DotMatrix.VBWinPrint.newPage();
                tmpTop = 50;

                NewPage = true;
                if (NewPage)
                {
                    DrawHeader(true, false);
                }
            }

            if (NoofLinePrePage > 0)
            {
                DrawPageTotal();
                tmpTop += HeaderHeight;
            }

            // Example: a 250-character footer prints as 100, 100 and 50 characters on three lines,
            // each one CellHeight lower.
            if (_Strfooter != "")
            {
                tmpTop += CellHeight;
                int subpglength = 100;
                int PrintLinelength = _Strfooter.Length;
                int i = 0;
                while (i < PrintLinelength)
                {
                    if (i + subpglength > PrintLinelength)
                    {
                        subpglength = PrintLinelength - i;
                    }
                    DrawString(_Strfooter.Substring(i, subpglength), 50, tmpTop, "L");
                    tmpTop += CellHeight;
                    i += subpglength;
                }
            }


            if (_Strpaperfooter != "")
            {
                tmpTop += CellHeight;
                int subpglength = 100;
                int PrintLinelength = _Strpaperfooter.Length;
                int i = 0;
                while (i < PrintLinelength)
                {
                    if (i + subpglength > PrintLinelength)
                    {
                        subpglength = PrintLinelength - i;
                    }
                    DrawString(_Strpaperfooter.Substring(i, subpglength), 50, tmpTop, "L");
                    tmpTop += CellHeight;
                    i += subpglength;
                }
            }

            // Two line heights of space, then the user name upper-cased at x 50 and the current
            // time at x 500 on the same line.
            if (GlobalVariables.GetConfiguration("RPTUNMAETIMEPRINT").Equals("1"))
            {
                tmpTop = tmpTop + CellHeight + CellHeight;
                DrawString("User Name: " + GlobalVariables.userName.ToUpper(), 50, tmpTop, "");
                DrawString("Print Datetime: " + DateTime.Now.ToString("dd/MMM/yyyy H:mm:ss"), 500, tmpTop);
                tmpTop += CellHeight;
            }
        }

        /// <summary>
        /// Starts a new page when the next line would reach Pageheight and returns true only when
        /// the caller must stop and wait for the next "L" sheet, with HasMorePages set true. In "P"
        /// and "WIN" the page is added here with a header without column headings and false is
        /// returned, as it is when there is still room, for a new side-by-side block, and in "L"
        /// past _ToPage.
        /// </summary>
        private static bool GrpNewpage(System.Drawing.Printing.PrintPageEventArgs e)
        {
            bool blnreturn = false;
            if (tmpTop + CellHeight >= Pageheight)
            {
                NewPage = true;

                if (StrPrintMode == "L")
                {
                    if (!_PrintAllPages && PageNo > _ToPage)
                    {
                        e.HasMorePages = false;
                    }
                    else if (RowSplitCount > 0)
                    {
                        // Unlike the flat path, PageNo is advanced only when a new sheet is
                        // requested, so a side-by-side block keeps its page number without any
                        // correction.
                        CurRowSplitCount++;
                        if (RowSplitCount == CurRowSplitCount)
                        {
                            RowleftPosting = 0;
                            CurRowSplitCount = 0;
                            e.HasMorePages = true;
                            PageNo++;
                            blnreturn=true;
                        }
                        else
                        {
                            LColumnCollection _last = colIndex.Last();

                            RowleftPosting += _last.ColumnLefts+ _last.ColumnWidths-15;
                            tmpTop = 50;
                            DrawHeader(false, true);
                            NewPage = false;
                        }
                    }
                    else
                    {
                        e.HasMorePages = true;
                       PageNo++;
                        blnreturn=true;
                     
                    }
                }
                else if (StrPrintMode == "P")
                {
                    PageNo++;
                    pdfAddNewpage();
                    tmpTop = 50;

                    if (NewPage)
                    {
                        DrawHeader(true, false);
                    }
                }

                else if (StrPrintMode == "WIN")
                {
                    PageNo++;
                    DotMatrix.VBWinPrint.newPage();
                    tmpTop = 50;

                    if (NewPage)
                    {
                        DrawHeader(true, false);
                    }
                }
            }
            return blnreturn;
        }

        /// <summary>
        /// Draws the leaf rows of one group starting at the count saved in column columnindex and
        /// stores the next undrawn index back there before returning it. A break before a row saves
        /// that row's index so the next sheet starts with it; once every row is drawn the saved
        /// value equals the item count.
        /// </summary>
        private static int PrintGroupDetailRow(System.Drawing.Printing.PrintPageEventArgs e, CollectionViewGroup items, int columnindex)
        {
            int i = 0;
            i = CommonUtil.ConvertToInt(_GroupDataRowcount.Rows[0][columnindex].ToString());
            // Items[0] is read, so the group must not be empty; PrintGroupDetail checks that
            // before calling.
            if (items.Items[0].GetType().Equals(typeof(DataRowView)))
            {
                for (; i <= items.Items.Count - 1; i++)
                {
                    DataRowView RowDataItems = (DataRowView)items.Items[i];
                    if (GrpNewpage(e))
                    {
                        _GroupDataRowcount.Rows[0][columnindex] = i;
                        return i;
                    }

                    DrawRow(RowDataItems);


                    tmpTop += CellHeight;
                }
            }
            _GroupDataRowcount.Rows[0][columnindex] = i;
            return i;
        }

        /// <summary>
        /// Draws one group: a heading band with the group name across all columns, then its rows
        /// or, for nested groups, each subgroup through a recursive call one level deeper. Progress
        /// is saved in _GroupDataRowcount so an interrupted group resumes, and on resume the
        /// headings of that group and its parents are drawn again at the top of the new sheet.
        /// Empty groups draw nothing, and nothing is drawn when GrpNewpage requests a new sheet
        /// first.
        /// </summary>
        private static void PrintGroupDetail(PrintPageEventArgs e, CollectionViewGroup items, int columnindex)
        {
            if (items.Items.Count > 0)
            {
                if (!GrpNewpage(e))
                {
                    SizeF stringSize;
                    stringSize = new SizeF();
                    System.Drawing.Font printFnt = Fnt;

                    int addred = 0, tmpwidthspace = 0;

                    foreach (var item in colIndex)
                    {
                        tmpwidthspace += item.ColumnWidths;
                    }
                    // The band's text width is the sum of the column widths minus 5.
                    tmpwidthspace = tmpwidthspace - 5;

                    if (GroupHeadBold)
                    {
                        printFnt = new System.Drawing.Font(Fnt, System.Drawing.FontStyle.Bold);
                    }

                    if (StrPrintMode == "L")
                    {
                        // "L" only: a name wider than the band adds one text height for each whole
                        // band width it covers. Example: a name 1200 wide, band 580 and text
                        // height 13 give 1200 / 580 = 2, so 26 extra height.
                        stringSize = e.Graphics.MeasureString(GetFormattedString(items.Name.ToString(), ""), printFnt);
                        if (stringSize.Width > tmpwidthspace)
                        {
                            int Xpos = CommonUtil.ConvertToInt((stringSize.Width).ToString()) / tmpwidthspace;
                            addred = CommonUtil.ConvertToInt(stringSize.Height.ToString()) * Xpos;
                        }
                    }

                    // The rectangle width is the last column's left plus its width minus 25, the
                    // starting left, which is the total column width: lefts 25 and 125 with widths
                    // 100 and 150 give 250.
                    DrawRectangle(colIndex[0].ColumnLefts, tmpTop, colIndex[colIndex.Count - 1].ColumnLefts + colIndex[colIndex.Count - 1].ColumnWidths - 25, CellHeight + addred,false);
                    DrawStringRct(GetFormattedString(items.Name.ToString(), ""), colIndex[0].ColumnLefts, tmpTop, CellHeight + addred, tmpwidthspace, "L", GroupHeadBold, 0, "");
                    tmpTop += CellHeight + addred;

                    if (items.Items[0].GetType().Equals(typeof(DataRowView)))
                    {
                        GpRowPos2 = PrintGroupDetailRow(e, items, columnindex);
                        // An interrupted group returns here and is not counted in RowsPerPage.
                        if (items.ItemCount != GpRowPos2)
                            return;
                    }
                    else
                    {
                        // Nested groups: the counter at this level holds the next subgroup; a
                        // subgroup left unfinished stops here with both counters kept, while a
                        // finished one resets the child counter and advances this one.
                        while (CommonUtil.ConvertToInt(_GroupDataRowcount.Rows[0][columnindex].ToString()) <= items.Items.Count - 1)
                        {

                            CollectionViewGroup subItems = (CollectionViewGroup)items.Items[CommonUtil.ConvertToInt(_GroupDataRowcount.Rows[0][columnindex].ToString())];
                            if (subItems != null)
                            {
                                IsSubtotal = true;
                                PrintGroupDetail(e, subItems, columnindex + 1);
                                if (subItems.Items.Count != CommonUtil.ConvertToInt(_GroupDataRowcount.Rows[0][columnindex + 1].ToString()))
                                {
                                    return;
                                }
                                _GroupDataRowcount.Rows[0][columnindex + 1] = 0;
                            }
                            _GroupDataRowcount.Rows[0][columnindex] = CommonUtil.ConvertToInt(_GroupDataRowcount.Rows[0][columnindex].ToString()) + 1;
                        }
                    }

                    
                    if (PageNo == 1)
                    {
                        RowsPerPage += 1;
                    }
                }

                
                    
            }
        }


        /// <summary>
        /// Zeros each column's running page total; DrawHeader calls it, so totals restart with
        /// every header.
        /// </summary>
        private static void ClearpageTotal()
        {
            foreach (LColumnCollection item in colIndex)
            {
                item.ColumnValue = 0;
            }
        }
        /// <summary>
        /// Adds one row to the page totals: "Sum" columns add the cell value as a decimal, "Count"
        /// columns add one, and any other operation adds nothing. DrawRow calls it only when
        /// NoofLinePrePage is positive.
        /// </summary>
        private static void Pagetotal(DataRowView GridRow)
        {
            string strvalue;
            foreach (LColumnCollection item in colIndex)
            {
                strvalue = "";
                if (item.ColumnOperation != "")
                {
                    if (_UseColumnIndex)
                    {
                        strvalue = GridRow[item.ColumnIndex].ToString();

                    }
                    else { strvalue = GridRow[item.SortMember].ToString(); }
                    if (item.ColumnOperation == "Sum")
                    {
                        item.ColumnValue += CommonUtil.ConvertToDecimal(strvalue);
                    }
                    else if (item.ColumnOperation == "Count")
                    {
                        item.ColumnValue++;
                    }
                }

            }
        }

        // For fix page then print total at end of the page
        private static void DrawPageTotal()
        {
            // Draws the page-total row in bold at the cursor without moving it; callers advance
            // tmpTop or start a new page. Columns with an operation show their total, the column
            // headed exactly "Party" shows the label, the rest stay blank, and each value passes
            // through its column's formatter.
            Boolean tmpBold = false;
            string strdisplaytxt;
            foreach (LColumnCollection item in colIndex)
            {
                strdisplaytxt = "";
                tmpBold = true;
                if (item.ColumnOperation != "")
                {
                    strdisplaytxt = item.ColumnValue.ToString();
                }
                else if (item.ColumnName == "Party")
                {
                    strdisplaytxt = "Page Total/Count";
                }
                else
                {
                    strdisplaytxt = "";
                }
                DrawRectangle(item.ColumnLefts, tmpTop, item.ColumnWidths, CellHeight,false );
                DrawStringRct(GetFormattedString(strdisplaytxt, item.ColumnFormatter), item.ColumnLefts, tmpTop, CellHeight, item.ColumnWidths, ((item.ColumnAlignment.ToLower() == "right") ? "R" : "L"), tmpBold, item.CharLength);
                    
            }
        }
        
        /// <summary>
        /// Draws one data row across colIndex at the cursor; callers advance tmpTop by CellHeight
        /// afterwards. ColorMode "98" adds a '=' rule above the row and "97" one below, each moving
        /// the cursor by HeaderHeight. For the ledger and pack slip titles it also tracks GroupCode
        /// and decides the bold flag, which once set stays on for the rest of the row.
        /// </summary>
        private static void DrawRow(DataRowView GridRow)
        {
            Boolean Newpageforledger=false;
            if (NoofLinePrePage > 0)
            {
                Pagetotal(GridRow);
            }

            // The rule length is the sum of the character counts: columns of 10, 15 and 5 give 30
            // '=' signs.
            if (GridRow.Row.Table.Columns.Contains("ColorMode") && GridRow["ColorMode"].ToString() == "98")
            {
                int cLeft = colIndex[0].ColumnLefts;
                int drwstr = 0;
                foreach (var item in colIndex)
                {
                    drwstr += item.CharLength;
                }
                string strdrwString = new string('=', drwstr);
                DrawStringRct(strdrwString, cLeft, tmpTop, HeaderHeight, 0, "Center", true, drwstr, "String");
                tmpTop += HeaderHeight;
            }
            foreach (LColumnCollection item in colIndex)
            {
                // Bold when no code was seen yet, or when the code changes while continuing on the
                // same page. GroupCode is updated on the first column, so later columns of the row
                // see no change but keep the flag.
                if (PrintTitle == "Ledger Report")
                {

                    if (GroupCode != "" && GroupCode != GridRow["vcd_ledgercode"].ToString())
                    {
                        if (PrintContinuePage)
                        {
                            Newpageforledger= true;
                        }
                    }
                    if (GroupCode == "")
                        Newpageforledger = true;
                    GroupCode = GridRow["vcd_ledgercode"].ToString();
                }
                else if (PrintTitle == "Pack Slip Report" || PrintTitle == "Pack Slip Report - Duplicate Copy")
                {
                    if (GlobalVariables.GetConfiguration("GodownWisePackSlip").Equals("1"))
                    {
                        if (GroupCode != "" && GroupCode != GridRow["Bat_GodownId"].ToString())
                        {
                            if (PrintContinuePage)
                            {

                                Newpageforledger = true;
                            }
                        }

                        if (GroupCode == "")
                            Newpageforledger = true;
                        GroupCode = GridRow["Bat_GodownId"].ToString();
                        // Rows with ColorMode 98, 97 or 99 print bold; the row must have a
                        // ColorMode column in this branch.
                        if (GridRow["ColorMode"].ToString() == "98" || GridRow["ColorMode"].ToString() == "97" || GridRow["ColorMode"].ToString() == "99")
                            Newpageforledger = true;
                    }
                }
                string strfinalvalue = "";
                if (_UseColumnIndex)
                {
                    strfinalvalue = GridRow[item.ColumnIndex].ToString();
                }
                else { strfinalvalue = GridRow[item.SortMember].ToString(); }
                string StrFrmter = item.ColumnFormatter;
                if (GridRow.Row.Table.Columns.Contains("FieldOrder"))
                {
                    try
                    {
                        // An empty first grid column in a FieldOrder "200" row drops its
                        // formatter, so the blank prints as is instead of being run through it,
                        // which for "numeric" would give a formatted zero; with GroupHeadBold it
                        // also turns bold on from this column onward.
                        if (item.ColumnIndex == 0 && string.IsNullOrEmpty(strfinalvalue) && GridRow["FieldOrder"].ToString() == "200")
                        {
                            StrFrmter = "";
                            if (GroupHeadBold)
                                Newpageforledger = true;
                        }
                    }
                    catch { }
                }
                // Text is right-aligned for columns whose alignment reads "right" in any letter
                // case, and left-aligned otherwise.
                DrawRectangle(item.ColumnLefts, tmpTop, item.ColumnWidths, CellHeight,false);
                DrawStringRct(GetFormattedString(strfinalvalue, StrFrmter), item.ColumnLefts, tmpTop, CellHeight,
                    item.ColumnWidths, ((item.ColumnAlignment.ToLower() == "right") ? "R" : "L"), Newpageforledger, item.CharLength);

            }
            if (GridRow.Row.Table.Columns.Contains("ColorMode") && GridRow["ColorMode"].ToString() == "97")
            {
                tmpTop += HeaderHeight;
                int cLeft = colIndex[0].ColumnLefts;
                int drwstr = 0;
                foreach (var item in colIndex)
                {
                    drwstr += item.CharLength;
                }
                string strdrwString = new string('=', drwstr);
                DrawStringRct(strdrwString, cLeft, tmpTop, HeaderHeight, 0, "Center", true, drwstr, "String");
            }
        }
        /// <summary>
        /// Draws text inside a cell rectangle with the current back end. "L" clips to the
        /// rectangle, trims with an ellipsis and shifts by RowleftPosting; "P" pads 5 inward from
        /// the aligned edge and ignores the shift; "WIN" hands positions, an alignment code and the
        /// length to printText. "R" means right; "Center" changes only the "WIN" output, the other
        /// modes draw it left.
        /// </summary>
        private static void DrawStringRct(string StrDrawstring, int xpos, int ypos, int height, int width, string StrFrm = "L", Boolean blnbold = false, int Lenght = 0, string datatype = "")
        {
            if (StrPrintMode == "L")
            {
                StringFormat tmpfmt = new StringFormat();
                if (StrFrm == "R")
                {
                    tmpfmt = StrRFormat;
                }
                else
                {
                    tmpfmt = StrFormat;
                }
                System.Drawing.Font printFnt;
                if (blnbold)
                {
                    printFnt = new System.Drawing.Font(Fnt, System.Drawing.FontStyle.Bold);
                }
                else
                {
                    printFnt = Fnt;
                }
                Lgraph.DrawString(StrDrawstring, printFnt, new System.Drawing.SolidBrush(Color.Black), new RectangleF(xpos + RowleftPosting, ypos, width, height), tmpfmt);
            }
            else if (StrPrintMode == "P")
            {
                int tmppad = 5;
                XFont printFnt;
                XStringFormat tmpfmt = new XStringFormat();
                if (StrFrm == "R")
                {
                    tmpfmt = XStrRFormat;
                    tmppad = -5;
                }
                else
                {
                    tmpfmt = XStrFormat;
                }
                if (blnbold)
                {
                    printFnt = new XFont(XFnt.FontFamily.Name, XFnt.Size, XFontStyleEx.Bold);
                }
                else
                {
                    printFnt = XFnt;
                }
                Pgraph.DrawString(StrDrawstring, printFnt, XBrushes.Black, new XRect(xpos + tmppad, ypos, width, height), tmpfmt);

            }
            else if (StrPrintMode == "WIN")
            {
                // "WIN" alignment codes are 1 left, 2 right with the length shortened by one, and
                // 3 centre; bold is marked by a trailing space rather than by a font style.
                float align = 1;
                if (StrFrm == "R")
                {
                    align = 2;
                    Lenght -= 1;
                }
                else if (StrFrm == "Center")
                {
                    align = 3;
                }
                string StrWinDraw = StrDrawstring;
                if (blnbold)
                {
                    StrWinDraw += " ";
                }
                // Positions are passed both scaled by GetMMValue and unscaled; the font size is
                // fixed at 10.
                DotMatrix.VBWinPrint.printText(StrWinDraw, GetMMValue(float.Parse(xpos.ToString())), GetMMValue(float.Parse(ypos.ToString())), "", float.Parse(xpos.ToString()), float.Parse(ypos.ToString()), WinFont, 10, 0, 0, 0, align, float.Parse(Lenght.ToString()), "", float.Parse(width.ToString()));

            }
        }
        /// <summary>
        /// Draws text at a point without a cell box, for titles, page number and footers. Unlike
        /// DrawStringRct it ignores RowleftPosting, so header text stays put when column blocks
        /// shift, and in "WIN" a zero length falls back to the text length.
        /// </summary>
        private static void DrawString(string StrDrawstring, int xpos, int ypos, string StrFrm = "L", Boolean blnbold = false, int Lenght = 0, string datatype = "")
        {
            if (StrPrintMode == "L")
            {
                StringFormat tmpfmt = new StringFormat();
                if (StrFrm == "R")
                {
                    tmpfmt = StrRFormat;
                }
                else
                {
                    tmpfmt = StrFormat;
                }
                System.Drawing.Font printFnt;
                if (blnbold)
                {
                    printFnt = new System.Drawing.Font(Fnt, System.Drawing.FontStyle.Bold);
                }
                else
                {
                    printFnt = Fnt;
                }
                Lgraph.DrawString(StrDrawstring, printFnt, Brushes.Black, xpos, ypos, tmpfmt);
            }
            else if (StrPrintMode == "P")
            {

                XFont printFnt;
                XStringFormat tmpfmt = new XStringFormat();
                if (StrFrm == "R")
                {
                    tmpfmt = XStrRFormat;
                }
                else
                {
                    tmpfmt = XStrFormat;
                }
                if (blnbold)
                {
                    printFnt = new XFont(XFnt.FontFamily.Name, XFnt.Size, XFontStyleEx.Bold);
                }
                else
                {
                    printFnt = XFnt;
                }
                Pgraph.DrawString(StrDrawstring, printFnt, XBrushes.Black, double.Parse(xpos.ToString()), double.Parse(ypos.ToString()), tmpfmt);

            }
            else if (StrPrintMode == "WIN")
            {
                string StrWinDraw = StrDrawstring;
                DotMatrix.VBWinPrint.printText(StrWinDraw, GetMMValue(float.Parse(xpos.ToString())), GetMMValue(float.Parse(ypos.ToString())), "", float.Parse(xpos.ToString()), float.Parse(ypos.ToString()), WinFont, 10, 0, 0, 0, ((StrFrm == "R") ? 2 : 1), (Lenght == 0 ? StrDrawstring.Length : Lenght));

            }

        }
        private static string GetStrintFormat(int columIndex, string text, int maxwidth, string alignment, string datatype)
        {
            string strvalue = text.Trim();
            if (datatype == "int" && CommonUtil.CheckIsNumber(text.Replace(".", "")))
            {

                strvalue = CommonUtil.ConvertToInt(text).ToString();
                if (CommonUtil.ConvertToInt(strvalue) == 0)
                {
                    strvalue = GlobalVariables.GetConfiguration("IfvalueZeroprintcharater");
                }
            }
            if (text.Trim().Length > maxwidth)
            {
                strvalue = text.Trim().Substring(0, maxwidth);
            }

            if (alignment.ToLower().Equals("left") || alignment.ToLower().Equals(""))
            {
                strvalue = strvalue.PadRight(maxwidth);
            }
            else if (alignment.ToLower().Equals("right"))
            {
                strvalue = strvalue.PadLeft(maxwidth);
            }
            return strvalue;
        }

        /// <summary>
        /// Scales a "WIN" coordinate by mmvalue; 50 becomes 13.23.
        /// </summary>
        public static float GetMMValue(float PixelValue)
        {
            return PixelValue * Convert.ToSingle(mmvalue);
        }
        /// <summary>
        /// Fills and outlines a cell when lines are enabled, light gray for headings and white
        /// otherwise. "L" fills, then outlines, shifted by RowleftPosting; "P" fills and outlines
        /// in one call without the shift; "WIN" draws no boxes.
        /// </summary>
        private static void DrawRectangle(int xpos1, int ypos1, int width, int height, Boolean clr=false)
        {
            if (!_Drawline)
            {
                return;
            }
            if (StrPrintMode == "L")
            {
                Pen pen1 = new Pen(System.Drawing.Color.Black);
                System.Drawing.Rectangle rectangle1 = new System.Drawing.Rectangle(xpos1 + RowleftPosting, ypos1, width, height);
                if (clr)
                {
                    Lgraph.FillRectangle(new SolidBrush(Color.LightGray), rectangle1);
                }
                else
                {
                    Lgraph.FillRectangle(new SolidBrush(Color.White), rectangle1);
                }
                Lgraph.DrawRectangle(pen1, xpos1 + RowleftPosting, ypos1, width, height);

            }
            else if (StrPrintMode == "P")
            {

                XPen pen1 = new XPen(PdfSharp.Drawing.XColors.Black);
                XSolidBrush brush1;
                if (clr)
                {
                    brush1 = new XSolidBrush(PdfSharp.Drawing.XColors.LightGray);
                }
                else
                {
                    brush1 = new XSolidBrush(PdfSharp.Drawing.XColors.White);
                }

                Pgraph.DrawRectangle(pen1, brush1, xpos1, ypos1, width, height);

            }

        }
        /// <summary>
        /// Draws the page header at the cursor and then clears NewPage and the page totals. The
        /// full form writes company name and title in bold, the page number at x 650 and each
        /// non-empty subtitle, 20 units per line; PrintColmonly skips it and moves down 80, the
        /// same as a full header with both subtitles (50 + 4 * 20 = 130). HideColHeading leaves out
        /// the column heading row, a 30-unit row shaded when lines are drawn, with '=' rules around
        /// it in "WIN".
        /// </summary>
        private static void DrawHeader(Boolean HideColHeading = false, Boolean PrintColmonly = false)
        {
            int HeaderSpace = 20;
            if (!PrintColmonly)
            {
                // An empty CompanyName argument falls back to GlobalVariables.CompanyName.
                if (_CompanyName != "")
                {
                    DrawString(_CompanyName, 50, tmpTop, "", true);
                }
                else
                {
                    DrawString(GlobalVariables.CompanyName, 50, tmpTop, "", true);
                }
                tmpTop += HeaderSpace;
                DrawString(PrintTitle, 50, tmpTop, "", true);
                string strpageno = "Page No :" + PageNo.ToString();
                DrawString(strpageno, 650, tmpTop, "L");



                // Printing titels and Subtitles and Dates
                tmpTop += HeaderSpace;
                if (_SubTitle != "")
                {
                    DrawString(_SubTitle, 50, tmpTop);
                    tmpTop += HeaderSpace;
                }
                if (_SubTitle1 != "")
                {
                    DrawString(_SubTitle1, 50, tmpTop);
                    tmpTop += HeaderSpace;
                }
                
            }
            else { tmpTop += 80; }

            // Print Columns Headings
            if (!HideColHeading)
            {
                if (StrPrintMode == "WIN")
                {
                    int cLeft = colIndex[0].ColumnLefts;
                    int drwstr = 0;
                    foreach (var item in colIndex)
                    {
                        drwstr += item.CharLength;
                    }
                    string strdrwString = new string('=', drwstr);
                    DrawStringRct(strdrwString, cLeft, tmpTop, HeaderSpace, 0, "Center", true, drwstr, "String");
                    tmpTop += HeaderSpace;

                }
                foreach (LColumnCollection colnames in colIndex)
                {

                    DrawRectangle(colnames.ColumnLefts, tmpTop, colnames.ColumnWidths, HeaderSpace + 10,true);
                    // "WIN" headings centre over columns whose alignment is exactly "right" and go
                    // left otherwise; the other modes align headings like the data when no lines
                    // are drawn and keep them left when cells are boxed.
                    if (StrPrintMode == "WIN")
                    {
                        DrawStringRct(colnames.ColumnName.ToString(), colnames.ColumnLefts, tmpTop, HeaderSpace, colnames.ColumnWidths, (colnames.ColumnAlignment == "right" ? "Center" : "Left"), true, colnames.CharLength, "String");
                    }
                    else
                    {
                        if (!_Drawline)
                        {
                            DrawStringRct(colnames.ColumnName.ToString(), colnames.ColumnLefts, tmpTop, HeaderSpace + 10, colnames.ColumnWidths, ((colnames.ColumnAlignment.ToLower() == "right") ? "R" : "L"), true);
                        }
                        else
                        {
                            DrawStringRct(colnames.ColumnName.ToString(), colnames.ColumnLefts, tmpTop, HeaderSpace + 10, colnames.ColumnWidths, "L", true);
                        }

                    }
                }
                tmpTop += HeaderSpace + 10;
                if (StrPrintMode == "WIN")
                {
                    int cLeft = colIndex[0].ColumnLefts;
                    int drwstr = 0;
                    foreach (var item in colIndex)
                    {
                        drwstr += item.CharLength;
                    }
                    string strdrwString = new string('=', drwstr);
                    DrawStringRct(strdrwString, cLeft, tmpTop, HeaderSpace, 0, "Center", true, drwstr, "String");
                    tmpTop += HeaderSpace;

                }
            }
            ClearpageTotal();
            NewPage = false;

        }
        /// <summary>
        /// Formats a cell value by the column's formatter name; an unknown or empty name returns
        /// the text as it is. Dates that are null or empty come back unchanged, and a value that
        /// fails to parse is caught and returned unchanged because the exception comes before any
        /// assignment.
        /// </summary>
        private static string GetFormattedString(string text, string formatter)
        {
            string ColumnContent = text;

            try
            {
                switch (formatter)
                {
                    case "monthyear":
                        // ExpiryDateFormat "2" prints the full day, month and year; any other
                        // setting prints only month and year.
                        if (GlobalVariables.GetConfiguration("ExpiryDateFormat").Equals("2"))
                        {
                            if (string.IsNullOrEmpty(ColumnContent)) return ColumnContent;

                            DateTime value2 = DateTime.Parse(ColumnContent); ColumnContent = value2.ToString("dd/MM/yyyy");
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(ColumnContent)) return ColumnContent;

                         DateTime value1 = DateTime.Parse(ColumnContent); ColumnContent = value1.ToString("MM/yyyy");

                        }
                        break;
                    case "date":
                        if (string.IsNullOrEmpty(ColumnContent)) return ColumnContent;

                        DateTime value = DateTime.Parse(ColumnContent); ColumnContent = value.ToString(GlobalVariables.DateFormat);
                        break;
                    // Empty text formats as 0 with GlobalVariables.DecimalFormat; the formatted
                    // result is checked with CommonUtil.ConvertToDecimal, and when that gives 0 it
                    // is replaced by the IfvalueZeroprintcharater setting.
                    case "numeric":
                        decimal NValue = 0;
                        if (!string.IsNullOrEmpty(text)&&text.Length>0){NValue = Convert.ToDecimal(text);}
                        ColumnContent = String.Format(GlobalVariables.DecimalFormat, NValue);
                        if (CommonUtil.ConvertToDecimal(ColumnContent) == 0)
                        {
                            ColumnContent = GlobalVariables.GetConfiguration("IfvalueZeroprintcharater");
                        }
                        break;
                    // Rounds to a whole number, so 12.6 prints as 13, and a zero result takes the
                    // same placeholder setting.
                    case "nodecimal":
                        decimal Dmalvalue = 0;
                        if (!string.IsNullOrEmpty(text) && text.Length > 0) { Dmalvalue = Convert.ToDecimal(text); }
                        ColumnContent = string.Format("{0:0}", Dmalvalue);
                        if (CommonUtil.ConvertToInt(ColumnContent) == 0)
                        {
                            ColumnContent = GlobalVariables.GetConfiguration("IfvalueZeroprintcharater");
                        }
                        
                        break;
                    // The text is kept as it is unless CommonUtil.ConvertToInt reads it as 0.
                    case "int":
                        ColumnContent = text;
                        if (CommonUtil.ConvertToInt(ColumnContent) == 0)
                        {
                            ColumnContent = GlobalVariables.GetConfiguration("IfvalueZeroprintcharater");
                        }
                        break;

                    default: break;
                }
            }
            catch (Exception ex)
            {
            }
            return ColumnContent;
        }

        /// <summary>
        /// Draws the totals line in bold from the first row of _SummaryData, which must exist,
        /// reading each cell by sort member and leaving the cursor where it is. It writes "Total"
        /// into that row under the first printed column, so the caller's table changes; the grid's
        /// first column skips its formatter so the label is not parsed as a number or date.
        /// </summary>
        private static void DrawFooter(int RowsPerPage)
        {
            if (_SummaryData != null)
            {
                System.Data.DataRow dr = _SummaryData.Rows[0];
                dr[colIndex[0].SortMember] = "Total";
                string tmpvalue;
                foreach (LColumnCollection item in colIndex)
                {
                    tmpvalue = item.ColumnFormatter;
                    if (item.ColumnIndex == 0)
                    {
                        tmpvalue = "";
                    }
                    DrawRectangle(item.ColumnLefts, tmpTop, item.ColumnWidths, CellHeight,false);
                    DrawStringRct(GetFormattedString(dr[item.SortMember].ToString(), tmpvalue), item.ColumnLefts, tmpTop, CellHeight,
                       item.ColumnWidths, ((item.ColumnAlignment.ToLower() == "right") ? "R" : "L"), true );
                }
            }
        }

        /// <summary>
        /// Prints one extra grid below the body: an optional title, a heading row, then rows from
        /// IntRowPos on, laid out from its own visible columns wider than 20 starting at x 25. It
        /// returns false when the page fills, after setting NewPage, advancing PageNo and, in "L",
        /// setting HasMorePages, with IntRowPos left on the first undrawn row. Every column must be
        /// a DataGridTextColumn, since each loop casts to that type.
        /// </summary>
        private static bool DrawFooterSummary(System.Windows.Controls.DataGrid sumydata, int RowsPerPage, string StrHeader, System.Drawing.Printing.PrintPageEventArgs e)
        {

            // Character width follows the same rule as in GetSelectedColumns, including the "WIN"
            // font.
            int widthpxc = Convert.ToInt16(Math.Ceiling(Detailtext.WidthIncludingTrailingWhitespace));
            if (StrPrintMode == "WIN")
            {
                winDetailtext = new System.Windows.Media.FormattedText("A", System.Globalization.CultureInfo.CurrentCulture,
                                        System.Windows.FlowDirection.LeftToRight, new System.Windows.Media.Typeface(WinFont), 12, System.Windows.Media.Brushes.Black);
                widthpxc = Convert.ToInt16(Math.Ceiling(winDetailtext.WidthIncludingTrailingWhitespace));
            }
            Boolean blncontinue = true;
            if (_Footergrid != null)
            {
                tmpTop += CellHeight;
                // tmpLeft is reused as this grid's horizontal cursor; the body layout is already
                // stored in colIndex.
                tmpLeft = 25;
                if (StrHeader != "")
                {
                    DrawString(StrHeader, 50, tmpTop);
                    tmpTop += CellHeight;
                }

                // The "WIN" rule length is the summed character count of this grid's kept columns.
                if (StrPrintMode == "WIN")
                {
                    int cLeft = colIndex[0].ColumnLefts;
                    int drwstr = 0;
                    int colsize;
                    foreach (DataGridTextColumn col in sumydata.Columns.OrderBy(x => x.DisplayIndex))
                    {
                        if (col.Width.DisplayValue > 20 && col.Visibility == Visibility.Visible)
                        {
                            colsize = Convert.ToInt16(col.Width.DisplayValue / widthpxc);
                            drwstr += colsize;
                        }
                    }
                    string strdrwString = new string('=', drwstr);
                    DrawStringRct(strdrwString, cLeft, tmpTop, HeaderHeight, 0, "Center", true, drwstr, "String");
                    tmpTop += HeaderHeight;

                }

                foreach (DataGridTextColumn col in sumydata.Columns.OrderBy(x => x.DisplayIndex))
                {
                    if (col.Width.DisplayValue > 20 && col.Visibility == Visibility.Visible)
                    {
                        int colsize = Convert.ToInt16(col.Width.DisplayValue / widthpxc);
                        int txtwidth = (col.Width.UnitType != DataGridLengthUnitType.Auto && col.Width.UnitType != DataGridLengthUnitType.Star) ? (int)col.Width.Value : (int)col.Width.DisplayValue;
                        DrawRectangle(tmpLeft, tmpTop, txtwidth, HeaderHeight,true);

                        DrawStringRct(col.Header.ToString(), tmpLeft, tmpTop, HeaderHeight, txtwidth, "L", false, colsize);
                        tmpLeft += txtwidth;
                        TotalWidth += (int)col.Width.Value;
                    }
                }
                tmpTop += CellHeight;
                if (StrPrintMode == "WIN")
                {
                    int cLeft = colIndex[0].ColumnLefts;
                    int drwstr = 0;
                    int colsize;
                    foreach (DataGridTextColumn col in sumydata.Columns.OrderBy(x => x.DisplayIndex))
                    {
                        if (col.Width.DisplayValue > 20 && col.Visibility == Visibility.Visible)
                        {
                            colsize = Convert.ToInt16(col.Width.DisplayValue / widthpxc);
                            drwstr += colsize;
                        }
                    }
                    string strdrwString = new string('=', drwstr);
                    DrawStringRct(strdrwString, cLeft, tmpTop, HeaderHeight, 0, "Center", true, drwstr, "String");
                    tmpTop += HeaderHeight;
                }


                CellHeight = Xspace;
                HeaderHeight = Xspace;
                // The loop resumes at IntRowPos and stops at Count - intitemcnt, like the body
                // loop.
                while (IntRowPos <= sumydata.Items.Count - intitemcnt)
                {
                    // The room check comes before the row is read, so IntRowPos stays on the first
                    // undrawn row for the next sheet.
                    if (tmpTop + CellHeight >= Pageheight)
                    {
                        NewPage = true;
                        PageNo++;
                        if (StrPrintMode == "L")
                        {

                            tmpTop = 50;
                            if (!_PrintAllPages && PageNo > _ToPage)
                            {
                                e.HasMorePages = false;
                            }
                            else
                            {
                                e.HasMorePages = true;
                            }
                        }
                        return false;
                    }
                    // Items must be DataRowView objects.
                    System.Data.DataRowView dv = (System.Data.DataRowView)sumydata.Items[IntRowPos];
                    tmpLeft = 25;
                    foreach (DataGridTextColumn col in sumydata.Columns.OrderBy(x => x.DisplayIndex))
                    {
                        if (col.Width.DisplayValue > 20 && col.Visibility == Visibility.Visible)
                        {
                            int colsize = Convert.ToInt16(col.Width.DisplayValue / widthpxc);
                            int txtwidth = (col.Width.UnitType != DataGridLengthUnitType.Auto && col.Width.UnitType != DataGridLengthUnitType.Star) ? (int)col.Width.Value : (int)col.Width.DisplayValue;
                            DrawRectangle(tmpLeft, tmpTop, txtwidth, CellHeight,false);
                            // Columns bound with StringFormat "{0:0.00}" or "{0:F2}" print through
                            // the numeric formatter and right-aligned; the others print raw and
                            // left-aligned. With _UseColumnIndex the cell is read by DisplayIndex.
                            if (_UseColumnIndex)
                            {
                                DrawStringRct(GetFormattedString(dv[col.DisplayIndex].ToString(),
                            ((col.Binding.StringFormat == "{0:0.00}") || (col.Binding.StringFormat == "{0:F2}") ? "numeric" : "")),
                                tmpLeft, tmpTop, CellHeight, txtwidth, ((col.Binding.StringFormat == "{0:0.00}") || (col.Binding.StringFormat == "{0:F2}") ? "R" : "L"), false, colsize);
                            }
                            else
                            {
                                string colsortmember = col.SortMemberPath.ToString().Replace("[", "").Replace("]", "");
                                DrawStringRct(GetFormattedString(dv[colsortmember].ToString(),
                            ((col.Binding.StringFormat == "{0:0.00}") || (col.Binding.StringFormat == "{0:F2}") ? "numeric" : "")),
                                tmpLeft, tmpTop, CellHeight, txtwidth, ((col.Binding.StringFormat == "{0:0.00}") || (col.Binding.StringFormat == "{0:F2}") ? "R" : "L"), false, colsize);
                            }
                            tmpLeft += txtwidth;
                        }

                    }
                    IntRowPos++;
                    tmpTop += CellHeight;
                }
            }
            return blncontinue;
        }
    }
}
