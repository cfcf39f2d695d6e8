/*
 * Builds plain-text dot-matrix report output from a WPF DataGrid: each line is written into a
 * spool file, and the finished file is sent raw to a printer. Laser, PDF and option-dialog
 * requests go to PrintOptionWindow or PrintDGV instead. PrintReports drives a run: it sets the
 * shared state fields, truncates the spool file, writes a header, sends the rows through a
 * per-report detail printer, then adds totals, footers and a closing form feed. Each header call
 * rebuilds colIndex, the fixed-width column layout that every row, total and footer printer reads.
 * It also sets IntLenght and the pitch prefix that GetStrFontdt puts in front of later lines, so a
 * header must be written before rows. Intlinecnt counts lines on the current page, and a printer
 * that passes its limit calls NewPage, whose true return stops the row loop.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Data;
using System.Windows.Media;
using GarreDor.Common;
using System.IO;
using System.Printing;
using System.Data;
using System.Collections.Generic;
using System.Drawing.Printing;
using DotMatrix;
using System.Printing.Interop;
using ExtendedGrid.ExtendedColumn;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ReportControl
{
    public class PrintUtil
    {
        #region Paper Data
        /// <summary>
        /// Column layout for the current page, cleared and refilled by each header method and then
        /// read in order by every row, total and footer printer. Each entry also carries the
        /// running ColumnValue used for page totals, so clearing the layout also drops those
        /// totals.
        /// </summary>
        ObservableCollection<ColumnCollection> colIndex = new ObservableCollection<ColumnCollection>();
        /// <summary>
        /// Measured text of a single "A" in the Roman15cpi typeface at size 12. Its width, rounded
        /// up, is the pixel width of one printed character and turns grid column widths into
        /// character counts.
        /// </summary>
        System.Windows.Media.FormattedText Detailtext = new System.Windows.Media.FormattedText("A", System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new System.Windows.Media.Typeface("Roman15cpi"), 12, System.Windows.Media.Brushes.Black);
        /// <summary>
        /// Printer control prefix chosen by the last GetStrFont call whose text fell into a width
        /// band. GetStrFontdt puts it in front of detail and rule lines so they print in the same
        /// pitch as the column header. It starts null, which concatenates as an empty string.
        /// </summary>
        string StrPrintFnt;
        string strSpace = "";
        /// <summary>
        /// Highest line count allowed on a page before a break. PrintReports replaces it from
        /// report_hdr and falls back to 55 when the result is zero or less. Because it is a field,
        /// it keeps its value between calls on one instance.
        /// </summary>
        int IntNoofLine = 55;
        /// <summary>
        /// Path of the spool file. Every WriteErrorLog call sets it, and PrintReports reads it when
        /// it sends the finished file to the printer.
        /// </summary>
        string FileName;
        /// <summary>
        /// Bill date and bill number of the rows SchPrintDetailInfo is working through.
        /// PrintReports clears both before the details, so the first row opens a bill without
        /// closing a previous one.
        /// </summary>
        string StrDate = "";
        string StrBillNo = "";
        string strfrmdate = "";
        /// <summary>
        /// Width in characters of the printed rule lines: the trimmed column header length, capped
        /// at IntMaxLenght. Footer wrapping uses this width minus 10 as its chunk size.
        /// </summary>
        int IntLenght = 0;
        /// <summary>
        /// Hard cap on characters per line, set to 158 for paper size "80" and to 272 for any other
        /// size. GetStrFont and GetStrFontdt cut longer text down to it.
        /// </summary>
        int IntMaxLenght = 0;
        /// <summary>
        /// Page number shown in the header. NewPage increments it, and the grouped printers set it
        /// to 0 before a break so the next page is numbered 1 again.
        /// </summary>
        int IntpageNo = 0;
        /// <summary>
        /// Lines written on the current page, as counted by the printers. Ordinary header lines are
        /// not counted; only the pack slip and continued report 3109 paths add fixed amounts for
        /// them.
        /// </summary>
        int Intlinecnt = 0;
        /// <summary>
        /// True when report_hdr gives a positive line count. In that case each detail row adds to
        /// the per-column page totals, and a total line is written before each break and at the end
        /// of the run.
        /// </summary>
        bool BlnPagetotal = false;
        #endregion Paper Data

        /// <summary>
        /// Grid being printed. PrintReports sets it before any header call, because the headers
        /// read its columns and the detail printers read its items.
        /// </summary>
        DataGrid _grid;
        string _ReportTitle;
        string StrPrintPaper;
        string _SubTitle;
        string _SubTitle1;
        string strFooter;
        string strpaperFooter; // New String for paper footer
        /// <summary>
        /// Table whose first row supplies the values for the totals line written by PrintFooter.
        /// </summary>
        DataTable _SummaryData;
        /// <summary>
        /// Extra grids printed as summary blocks after the totals line, each one titled by the
        /// entry at the same position in _Footertitle.
        /// </summary>
        List<DataGrid> _FooterSummary;
        List<string> _Footertitle;
        int ReportId = 0;
        /// <summary>
        /// Per-column settings table, looked up by rd_column_name, that supplies type, alignment,
        /// format, summary operation and the print-allowed flag.
        /// </summary>
        DataTable ColumnProperties;
        bool UseColumnIndex;
        /// <summary>
        /// Answer to the Continue Page prompt for the reports that ask it. When a group changes,
        /// the group printers read it to choose between continuing on the same sheet and starting a
        /// fresh page, each in its own way.
        /// </summary>
        bool PrintContinuePage = false;
        /// <summary>
        /// Requested page range. A value of 0 on either side means there is no limit on that side.
        /// </summary>
        int FromPageNo = 0, ToPageNo = 0;
        /// <summary>
        /// Set once the from-page has begun, so NewPage truncates the spool file only once. It
        /// starts true when the range begins at page 1, since nothing has to be discarded then.
        /// </summary>
        bool FromPageReached = false;
        /// <summary>
        /// Extra blank lines written after each detail row, read from report_hdr. The value is 0
        /// when no report id is given.
        /// </summary>
        int IntEmptyline;
        /// <summary>
        /// Set by NewPage when the page after ToPageNo would start. The group loops and the closing
        /// block in PrintReports check it so that nothing more is written.
        /// </summary>
        bool ExitPage;
        /// <summary>
        /// Type, alignment and format of one column, filled from the property table while
        /// PrintHeader builds the layout. PrintHeader resets them to these defaults for each
        /// column.
        /// </summary>
        string ColumnDataType = "string";
        string ColumnAlignment = "left";
        string ColumnFormatter = "";
        /// <summary>
        /// Key of the group the last row belonged to: the ledger code or the godown id. It is empty
        /// before the first row, so the first row never triggers a group break.
        /// </summary>
        string GroupCode = "";
        /// <summary>
        /// Shows the print option dialog modally for the given grid and report. The paper footer
        /// goes to the dialog, and no footer grids are passed.
        /// </summary>
        public void printeroption(DataTable Properties, DataGrid grid, string ReportTitle, DataTable SummaryData, string SubTitle, int ReportId, string Strfooter = "", string StrPapaerFooter = "")
        {
            PrintOptionWindow Newopton = new PrintOptionWindow(Properties, grid, ReportTitle, SummaryData, SubTitle, ReportId, false, Strfooter,null,null, StrPapaerFooter,"");

            Newopton.ShowDialog();
        }

        /// <summary>
        /// Shows the same dialog with footer summary grids and their titles, and returns the
        /// dialog's BlnPrint flag once the dialog closes.
        /// </summary>
        public bool printeroption(DataTable Properties, DataGrid grid, string ReportTitle, DataTable SummaryData, string SubTitle, int ReportId, List<DataGrid> FooterGrid, List<string> Footertitle, string Strfooter = "",string SubTitle1="")
        {
            PrintOptionWindow Newopton = new PrintOptionWindow(Properties, grid, ReportTitle, SummaryData, SubTitle, ReportId, false, Strfooter,FooterGrid,Footertitle,"",SubTitle1);

            Newopton.ShowDialog();
            return Newopton.BlnPrint;
        }

        /// <summary>
        /// Hands the grid to PrintDGV.Print_DataGridView in mode "P" on A4 with the given output
        /// path. The summary grids go in the footer-grid slot, and no summary table is passed.
        /// </summary>
        public void ReportPDF(DataTable Properties, DataGrid grid, string ReportTitle, List<DataGrid> SummaryData, string SubTitle, int ReportId, string Strfooter = "", string StrPath = "", int intitemcnt = 1, List<string> Strsummytitle = null, string Companyname = "", string SubTitle1 = "")
        {
            PrintDGV.Print_DataGridView(grid, Properties, ReportTitle, SubTitle, null, "", false, true, 0, 0, 1, false, "", SummaryData, "P", StrPath, intitemcnt, Strsummytitle, "A4", Companyname, Strfooter, ReportId,SubTitle1, 0);
        }

        /// <summary>
        /// Passes the arguments through to PrintDGV.Print_DataGridView with an empty company name
        /// and paper footer. ReportId here is the instance field, so it holds the value left by the
        /// last PrintReports call, or 0 on a fresh instance.
        /// </summary>
        public void LaserPrint(DataGrid dgv1, DataTable Properties, string ReportTitle, string SubTitle, DataTable SummaryData, string StrPrinter = "", bool blnview = true, bool PrintAllPages = true, int FromPage = 0, int ToPage = 0, short NoofCopy = 1, bool UseColumnIndex = false, string Strfooter = "", List<DataGrid> FooterGrid = null, string strPrintMode = "L", string StrPath = "", int Intitemcnt = 1, List<string> Footertitle = null, string Papersize = "A4",string SubTitle1="")
        {
            PrintDGV.Print_DataGridView(dgv1, Properties, ReportTitle, SubTitle, SummaryData, StrPrinter, blnview, PrintAllPages, FromPage, ToPage, NoofCopy, UseColumnIndex, Strfooter, FooterGrid, strPrintMode, StrPath, Intitemcnt, Footertitle, Papersize, "", "", ReportId, SubTitle1, 0);
        }

        /// <summary>
        /// Prints a report to a dot-matrix printer through the spool file, or hands print type "L"
        /// to PrintDGV and returns. The order matters: settings and state are set first, the spool
        /// file is truncated, and a header builds colIndex. Then the rows are printed, and totals
        /// and footers follow unless the page range ended the run. Finally the whole file is sent
        /// to the named printer or to the default one.
        /// </summary>
        public void PrintReports(DataTable Properties, DataGrid grid, string ReportTitle, DataTable SummaryData, string SubTitle, int ReportId, string StrPrinttype = "D", List<DataGrid> FooterData = null, bool UseColumnIndex = false, int FromPage = 0, int ToPage = 0, string Strfooter = "", List<string> Strsummytitle = null, string StrPaperSize = "80",string StrPrinter = "",string paperFooter = "" , string SubTitle1 = "")
        {
            if (StrPrinttype == "L")
            {
                // The laser path ignores most arguments: it passes no printer name, all pages, one
                // copy, A4 and report id 0.
                PrintDGV.Print_DataGridView(grid, Properties, ReportTitle, SubTitle, SummaryData, "", true, true, 0, 0, 1, false, "", null, "L", "", 1, null, "A4", "", "",0, "",0);
                return;
            }

            _grid = grid;
            if (ReportId == 3109)
            {
                // For report 3109 the title comes from the subtitle text after the first '='; with
                // no '=' present, IndexOf gives -1, so k is 0 and the whole subtitle is used. For
                // example, "Type = Abc and Bill Date x" gives " Abc " plus " Register". A
                // remainder that starts with "BILL DATE" falls back to the report title, and an
                // empty remainder leaves the title empty.
                if (SubTitle != "")
                {
                    int k = SubTitle.IndexOf('=') + 1;
                    string mk = SubTitle.Substring(k, SubTitle.Length - k);
                    if (mk.ToUpper().IndexOf("AND BILL DATE") > 0)
                    {
                        mk = mk.Substring(0, mk.ToUpper().IndexOf("AND BILL DATE")) + " Register";
                    }
                    else if (mk.ToUpper().IndexOf("BILL DATE") == 0)
                    {
                        mk = ReportTitle;
                    }
                    else if (!string.IsNullOrEmpty(mk) && mk.Length > 0)
                    {
                        mk = mk + " Register";
                    }
                    _ReportTitle = mk;
                }
                else
                {
                    _ReportTitle = ReportTitle;
                }
                // Answering yes sets PrintContinuePage, which makes SchPrintDetailInfo put each
                // bill date on a fresh sheet.
                PrintContinuePage = AppMessages.DisplayConfirmMessage("Continue Page", "Continue Page", "Do you want print Date wise Page?", "yes");
            }
            else if(ReportId == 407)
            {
                // Ledger report: yes keeps a new ledger on the same sheet after a rule, and no
                // starts a fresh page for each ledger.
                PrintContinuePage = AppMessages.DisplayConfirmMessage("Continue Page", "Continue Page", "Do you want print Continue Page?", "yes");
                _ReportTitle = ReportTitle;
            }
            else if(ReportId == 314001 && GlobalVariables.GetConfiguration("GodownWisePackSlip").Equals("1"))
            {
                PrintContinuePage = AppMessages.DisplayConfirmMessage("Continue Page", "Continue Page", "Do you want print Continue Page?", "No");
                _ReportTitle = ReportTitle;
            }
            else
            {
                _ReportTitle = ReportTitle;
            }
            StrPrintPaper = StrPaperSize;
            // Paper size "80" allows 158 characters per line; any other size, including "136",
            // allows 272.
            if (StrPrintPaper == "80")
            {
                IntMaxLenght = 158;
            }
            else
            {
                IntMaxLenght = 272;
            }

            if (ReportId > 0)
            {
                // Blank lines per row and lines per page for this report come from report_hdr. One
                // is subtracted from the stored line count, so a stored 60 gives IntNoofLine 59,
                // and the break fires once the count reaches 60.
                IntEmptyline = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select rh_prntlneSps from report_hdr where rh_report_id='" + ReportId + "'", "0", false).ToString());
                IntNoofLine = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select rh_NoofPrntline from report_hdr where rh_report_id='" + ReportId + "'", "0", false).ToString()) - 1;
                // Page totals are on only when a line count is configured. A stored 0 becomes -1,
                // which leaves totals off and triggers the fallback to 55 below.
                BlnPagetotal = false;

                if (IntNoofLine > 0)
                {
                    BlnPagetotal = true;
                }
            }
            else
            {
                IntEmptyline = 0;
            }
            // This also catches a non-positive value left by an earlier call on the same instance.
            if (IntNoofLine <= 0)
            {
                IntNoofLine = 55;
            }
            FromPageNo = FromPage;
            ToPageNo = ToPage;
            _SubTitle = SubTitle;
            _SubTitle1 = SubTitle1;            
            strFooter = Strfooter;
            _SummaryData = SummaryData;
            _FooterSummary = FooterData;
            strpaperFooter = paperFooter;
            _Footertitle = Strsummytitle;
            this.ReportId = ReportId;
            ColumnProperties = Properties;
            this.UseColumnIndex = UseColumnIndex;
            // Page numbering starts at 1 for the header written below.
            IntpageNo = 1;
            FromPageReached = FromPageNo == 1;
            // Writing without append recreates the spool file, so each run starts from a file that
            // holds only the ESC @ reset.
            WriteErrorLog((char)27 + "@", false);
            // Report 3109 uses its own two-row header, and other non-zero ids use PrintHeader with
            // the property table. Id 0 uses PrintEntryHeader, which reads only the grid.
            if (ReportId != 0)
            {
                if (ReportId == 3109)
                {
                    SchPrintHeader("");
                }
                else
                {
                    PrintHeader("");
                }
            }
            if (ReportId == 0)
            {
                PrintEntryHeader();
            }
            // Clears the grouping keys so that the first row of this run never compares against a
            // row from an earlier run.
            StrBillNo = "";
            StrDate = "";
            GroupCode = "";

            PrintDetail();
            // Writes the page total for the rows printed since the last break.
            if (BlnPagetotal)
            {
                PrintPageTotal();
            }
            // Skipped when NewPage stopped at ToPageNo, so nothing is added after the last
            // requested page. The file is still sent to the printer.
            if (!ExitPage)
            {
                strSpace = new string('-', IntLenght);
                WriteErrorLog(GetStrFontdt(strSpace), true);
                if (ReportId != 0)
                {
                    PrintFooter();
                }
                PrintFooterSummary();
                WriteErrorLog(GetStrFontdt(strSpace), true);
                // Long footers are cut into chunks of IntLenght minus 10 characters, with the last
                // chunk taking what is left. With IntLenght 60 and a 120-character footer, the
                // chunks are 50, 50 and 20 characters.
                if (strFooter != "")
                {
                    int intsize = IntLenght - 10, lenth = strFooter.Length, counter = 0;
                    while (counter < lenth)
                    {
                        if (counter + intsize > lenth)
                        {
                            intsize = lenth - counter;
                        }
                        WriteErrorLog(GetStrFont(strFooter.Substring(counter, intsize), false), true);
                        counter = counter + intsize;
                    }
                }
                // The paper footer is wrapped the same way and set off by a blank line above and
                // below.
                if (strpaperFooter != "")
                {
                    WriteErrorLog("", true);
                    int intsize = IntLenght - 10, lenth = strpaperFooter.Length, counter = 0;
                    while (counter < lenth )
                    {
                        if (counter + intsize > lenth)
                        {
                            intsize = lenth - counter;
                        }
                        WriteErrorLog(GetStrFont(strpaperFooter.Substring(counter, intsize), false), true);
                        counter = counter + intsize;
                    }
                    WriteErrorLog("", true);
                }
                strSpace = new string(' ', 40);
                // The user name and print time line depends on the RPTUNMAETIMEPRINT setting and
                // is never written for report 3109.
                if (ReportId != 3109 && GlobalVariables.GetConfiguration("RPTUNMAETIMEPRINT").Equals("1"))
                {
                    WriteErrorLog(GetStrFont("User Name: " + GlobalVariables.userName.ToUpper() + "                Print Datetime: " + System.DateTime.Now.ToString("dd/MMM/yyyy H:mm:ss"), false), true);
                }
                // A form feed ends the last page.
                WriteErrorLog(((char)12).ToString(), true);
            }
            // An empty printer name sends the file to the default printer found by
            // GetDefaultPrinter.
            if (StrPrinter == "")
            {
                RawPrinterHelper.SendFileToPrinter(GetDefaultPrinter(), FileName);
            }
            else
            {
                RawPrinterHelper.SendFileToPrinter(StrPrinter, FileName);
            }
        }
        /// <summary>
        /// Sends the grid rows through the detail printer for the report. Without grouping, the row
        /// loop stops as soon as a printer returns true, which happens once NewPage passes the page
        /// range. With grouping, each top-level group goes to PrintGroupDetail, and later groups
        /// are skipped once ExitPage is set.
        /// </summary>
        void PrintDetail()
        {
            Intlinecnt = 0;
            // The default view shows whether the items source is grouped; a null view prints
            // nothing.
            ICollectionView itemsource = CollectionViewSource.GetDefaultView(_grid.ItemsSource);
            if (itemsource != null)
            {
                if (itemsource.Groups == null)
                {
                    // Report 3109 runs its own row loop and bill grouping.
                    if (this.ReportId == 3109)
                    {
                        SchPrintDetailInfo(_grid);
                        return;
                    }
                    else if(ReportId == 407)
                    {
                        foreach (DataRowView rowView in _grid.Items)
                        {
                            if (PrintLedeger(rowView))
                            {
                                break;
                            }
                        }                       
                    }
                    else if (ReportId == 314001 && GlobalVariables.GetConfiguration("GodownWisePackSlip").Equals("1"))
                    {
                        foreach (DataRowView rowView in _grid.Items)
                        {
                            if (Printpackslip(rowView))
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Every other report prints one line per row through PrintDetailInfo.
                        foreach (DataRowView rowView in _grid.Items)
                        {
                            if (PrintDetailInfo(rowView))
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    foreach (object item in _grid.Items.Groups)
                    {
                        if (!ExitPage)
                        { 
                            PrintGroupDetail(item as CollectionViewGroup);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Prints a group name line and then the group's rows, recursing into subgroups when the
        /// group holds groups instead of rows. The kind of content is judged from the first item
        /// only.
        /// </summary>
        private void PrintGroupDetail(CollectionViewGroup items)
        {
            // group name is not printing so added below code
            if (items.Items.Count > 0)
            {
                // The group name counts as a line on the page.
                WriteErrorLog(GetStrFontdt(items.Name.ToString()), true);
                Intlinecnt++;
                if (items.Items[0].GetType().Equals(typeof(DataRowView)))
                {
                    foreach (DataRowView row in items.Items)
                    {
                        // group name is not printing so added below code
                        if (Intlinecnt == 0)
                        {
                            WriteErrorLog(GetStrFontdt(items.Name.ToString()), true);
                            Intlinecnt++;
                        }

                        if (PrintDetailInfo(row))
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // Nested groups are printed depth first, and the loop stops once a page-range
                    // break has set ExitPage.
                    foreach (CollectionViewGroup grp in items.Items)
                    {
                        if (grp != null)
                        {
                            if (ExitPage == true) { break; }
                            PrintGroupDetail(grp);
                        }
                        else
                        {
                            foreach (DataRowView row in items.Items)
                            {
                                if (PrintDetailInfo(row))
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Prints report 3109, where consecutive rows with the same sh_billNo form one bill. The
        /// first row of a bill carries the serial number, the bill number and dr_name. Following
        /// rows put the customer name, address and place, in that order, in the Doctor Name column.
        /// When a bill has fewer rows than that, the branches below add lines holding only that
        /// column: after one row the name, address and place lines, after two rows the address
        /// line, and after three rows the place line.
        /// </summary>
        void SchPrintDetailInfo(DataGrid items)
        {
            // Number of rows printed so far for the current bill. It selects which entry of strarr
            // goes in the Doctor Name column.
            int rowcnt = 0;
            int srlno = 1;
            // The four lines of the current bill, dr_name, Cus_name, cus_address and Cus_Place,
            // taken from the bill's first row.
            string[] strarr = new string[0];
            string strValuecolumn = "";
            foreach (DataRowView row1 in items.Items)
            {
                strValuecolumn = "";
                // On the first row of the run, a bill is started without closing a previous one.
                if (StrBillNo == "")
                {
                    rowcnt = 0;
                    StrBillNo = row1["sh_billNo"].ToString();
                    strarr = new string[4]{ row1["dr_name"].ToString(),  //strArr(0)
                                            row1["Cus_name"].ToString(),    //strArr(1)
                                            row1["cus_address"].ToString(), //strArr(2)
                                            row1["Cus_Place"].ToString()    //strArr(3)
                                           };
                }

                // When the bill number changes, the previous bill's remaining lines are written
                // before this row starts a new bill.
                if (StrBillNo != row1["sh_billNo"].ToString())
                {
                    if (rowcnt == 1)
                    {
                        strValuecolumn = "";
                        // A line is written only for a non-empty value. Each one can trigger a
                        // page break at the fixed limit of 50 lines that this report uses in place
                        // of IntNoofLine.
                        if (strarr[1] != "")
                        {
                            foreach (ColumnCollection colitem in colIndex)
                            {
                                string columnvalue = "";
                                if (colitem.ColumnName == "Doctor Name")
                                {
                                    columnvalue = strarr[1];
                                }
                                else
                                {
                                    columnvalue = "";
                                }
                                if (!string.IsNullOrEmpty(colitem.ColumnFormatter))
                                {
                                    columnvalue = GetFormattedString(columnvalue, colitem.ColumnFormatter);
                                }
                                strValuecolumn = strValuecolumn + GetStrintFormat(colitem.ColumnIndex, columnvalue, colitem.CharLength, colitem.ColumnAlignment, colitem.ColumnDataType) + " ";
                            }
                            Intlinecnt++;
                            WriteErrorLog(GetStrFontdt(strValuecolumn.ToString()), true);
                            if (Intlinecnt > 50)
                            {
                                if (NewPage(StrDate, false))
                                {
                                    break;
                                }
                            }
                        }

                        strValuecolumn = "";
                        if (strarr[2] != "")
                        {
                            foreach (ColumnCollection colitem in colIndex)
                            {
                                string columnvalue = "";
                                if (colitem.ColumnName == "Doctor Name")
                                {
                                    columnvalue = strarr[2];
                                }
                                else
                                {
                                    columnvalue = "";
                                }
                                if (!string.IsNullOrEmpty(colitem.ColumnFormatter))
                                {
                                    columnvalue = GetFormattedString(columnvalue, colitem.ColumnFormatter);
                                }
                                strValuecolumn = strValuecolumn + GetStrintFormat(colitem.ColumnIndex, columnvalue, colitem.CharLength, colitem.ColumnAlignment, colitem.ColumnDataType) + " ";
                            }
                            Intlinecnt++;
                            WriteErrorLog(GetStrFontdt(strValuecolumn.ToString()), true);
                            if (Intlinecnt > 50)
                            {
                                if (NewPage(StrDate, false))
                                {
                                    break;
                                }
                            }
                        }

                        strValuecolumn = "";
                        if (strarr[3] != "")
                        {
                            foreach (ColumnCollection colitem in colIndex)
                            {
                                string columnvalue = "";
                                if (colitem.ColumnName == "Doctor Name")
                                {
                                    columnvalue = strarr[3];
                                }
                                else
                                {
                                    columnvalue = "";
                                }
                                if (!string.IsNullOrEmpty(colitem.ColumnFormatter))
                                {
                                    columnvalue = GetFormattedString(columnvalue, colitem.ColumnFormatter);
                                }
                                strValuecolumn = strValuecolumn + GetStrintFormat(colitem.ColumnIndex, columnvalue, colitem.CharLength, colitem.ColumnAlignment, colitem.ColumnDataType) + " ";
                            }
                            Intlinecnt++;
                            WriteErrorLog(GetStrFontdt(strValuecolumn.ToString()), true);
                            if (Intlinecnt > 50)
                            {
                                if (NewPage(StrDate, false))
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else if (rowcnt == 2)
                    {
                        strValuecolumn = "";
                        if (strarr[2] != "")
                        {
                            foreach (ColumnCollection colitem in colIndex)
                            {
                                string columnvalue = "";
                                if (colitem.ColumnName == "Doctor Name")
                                {
                                    columnvalue = strarr[2];
                                }
                                else
                                {
                                    columnvalue = "";
                                }
                                if (!string.IsNullOrEmpty(colitem.ColumnFormatter))
                                {
                                    columnvalue = GetFormattedString(columnvalue, colitem.ColumnFormatter);
                                }
                                strValuecolumn = strValuecolumn + GetStrintFormat(colitem.ColumnIndex, columnvalue, colitem.CharLength, colitem.ColumnAlignment, colitem.ColumnDataType) + " ";
                            }
                            Intlinecnt++;
                            WriteErrorLog(GetStrFontdt(strValuecolumn.ToString()), true);
                            if (Intlinecnt > 50)
                            {
                                if (NewPage(StrDate, false))
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else if (rowcnt == 3)
                    {
                        strValuecolumn = "";
                        if (strarr[3] != "")
                        {
                            foreach (ColumnCollection colitem in colIndex)
                            {
                                string columnvalue = "";
                                if (colitem.ColumnName == "Doctor Name")
                                {
                                    columnvalue = strarr[3];
                                }
                                else
                                {
                                    columnvalue = "";
                                }
                                if (!string.IsNullOrEmpty(colitem.ColumnFormatter))
                                {
                                    columnvalue = GetFormattedString(columnvalue, colitem.ColumnFormatter);
                                }
                                strValuecolumn = strValuecolumn + GetStrintFormat(colitem.ColumnIndex, columnvalue, colitem.CharLength, colitem.ColumnAlignment, colitem.ColumnDataType) + " ";
                            }
                            Intlinecnt++;
                            WriteErrorLog(GetStrFontdt(strValuecolumn.ToString()), true);
                            if (Intlinecnt > 50)
                            {
                                if (NewPage(StrDate, false))
                                {
                                    break;
                                }
                            }
                        }
                    }
                    // A single blank line separates bills and is counted.
                    rowcnt = 0;
                    WriteErrorLog("", true);
                    Intlinecnt++;
                    StrBillNo = row1["sh_billNo"].ToString();
                    strarr = new string[4]{ row1["dr_name"].ToString(),  //strArr(0)
                                            row1["Cus_name"].ToString(),    //strArr(1)
                                            row1["cus_address"].ToString(), //strArr(2)
                                            row1["Cus_Place"].ToString()    //strArr(3)
                                           };
                }

                strValuecolumn = "";
                // A new bill date starts a page numbered 1. When PrintContinuePage is false, the
                // date stays on the same sheet unless fewer than 13 lines remain below 50: with 40
                // lines used, 40 + 13 = 53 exceeds 50 and a form feed is forced. When
                // PrintContinuePage is true, every date gets a fresh sheet.
                if (StrDate != "" && StrDate != row1["sd_billdate"].ToString())
                {
                    if (PrintContinuePage == false && Intlinecnt + 13 > 50)
                    {
                        IntpageNo = 0;
                        if (NewPage(row1["sd_billdate"].ToString(), false))
                        {
                            break;
                        }
                        srlno = 1;
                    }
                    else
                    {
                        IntpageNo = 0;
                        if (NewPage(row1["sd_billdate"].ToString(), !PrintContinuePage))
                        {
                            break;
                        }
                        srlno = 1;
                    }
                }

                // StrDate is stored after the check, so the first row, with StrDate still empty,
                // never triggers a date break.
                StrDate = row1["sd_billdate"].ToString();
                rowcnt = rowcnt + 1;
                foreach (ColumnCollection colitem in colIndex)
                {
                    // The serial number appears only on a bill's first row, so it counts bills
                    // within the date, not rows.
                    if (colitem.ColumnName == "S.No")
                    {
                        string columnvalue = "";
                        if (rowcnt == 1)
                        {
                            columnvalue = srlno.ToString();
                            srlno++;
                        }
                        else
                        {
                            columnvalue = "";
                        }
                        if (!string.IsNullOrEmpty(colitem.ColumnFormatter))
                        {
                            columnvalue = GetFormattedString(columnvalue, colitem.ColumnFormatter);
                        }
                        strValuecolumn = strValuecolumn + GetStrintFormat(colitem.ColumnIndex, columnvalue, colitem.CharLength, colitem.ColumnAlignment, colitem.ColumnDataType) + " ";
                    }
                    else if (colitem.ColumnName != "Doctor Name" && colitem.ColumnName != "Bill No")
                    {
                        string columnvalue = row1[colitem.SortMember].ToString();
                        if (!string.IsNullOrEmpty(colitem.ColumnFormatter))
                        {
                            columnvalue = GetFormattedString(columnvalue, colitem.ColumnFormatter);
                        }
                        strValuecolumn = strValuecolumn + GetStrintFormat(colitem.ColumnIndex, columnvalue, colitem.CharLength, colitem.ColumnAlignment, colitem.ColumnDataType) + " ";
                    }
                    else if (colitem.ColumnName == "Bill No")
                    {
                        string columnvalue = "";
                        if (rowcnt == 1)
                        {
                            columnvalue = row1[colitem.SortMember].ToString();
                        }
                        else
                        {
                            columnvalue = "";
                        }
                        if (!string.IsNullOrEmpty(colitem.ColumnFormatter))
                        {
                            columnvalue = GetFormattedString(columnvalue, colitem.ColumnFormatter);
                        }
                        strValuecolumn = strValuecolumn + GetStrintFormat(colitem.ColumnIndex, columnvalue, colitem.CharLength, colitem.ColumnAlignment, colitem.ColumnDataType) + " ";
                    }
                    else
                    {
                        // In the Doctor Name column, row n of the bill shows strarr[n-1], and a
                        // fifth or later row leaves the column blank.
                        string columnvalue = "";
                        if (rowcnt == 1)
                        {
                            columnvalue = strarr[0];
                        }
                        else if (rowcnt == 2)
                        {
                            columnvalue = strarr[1];
                        }
                        else if (rowcnt == 3)
                        {
                            columnvalue = strarr[2];
                        }
                        else if (rowcnt == 4)
                        {
                            columnvalue = strarr[3];
                        }
                        if (!string.IsNullOrEmpty(colitem.ColumnFormatter))
                        {
                            columnvalue = GetFormattedString(columnvalue, colitem.ColumnFormatter);
                        }
                        strValuecolumn = strValuecolumn + GetStrintFormat(colitem.ColumnIndex, columnvalue, colitem.CharLength, colitem.ColumnAlignment, colitem.ColumnDataType) + " ";
                    }
                }
                Intlinecnt++;
                WriteErrorLog(GetStrFontdt(strValuecolumn.ToString()), true);
                // A page break is checked after each row at the fixed 50-line limit; a true return
                // means ToPageNo was passed.
                if (Intlinecnt > 50)
                {
                    if (NewPage(StrDate, false))
                    {
                        break;
                    }
                }
            }
            // The last bill gets the same closing lines after the loop, with no page break checks.
            if (rowcnt == 1)
            {
                strValuecolumn = "";
                if (strarr[1] != "")
                {
                    foreach (ColumnCollection colitem in colIndex)
                    {
                        string columnvalue = "";
                        if (colitem.ColumnName == "Doctor Name")
                        {
                            columnvalue = strarr[1];
                        }
                        else
                        {
                            columnvalue = "";
                        }
                        if (!string.IsNullOrEmpty(colitem.ColumnFormatter))
                        {
                            columnvalue = GetFormattedString(columnvalue, colitem.ColumnFormatter);
                        }
                        strValuecolumn = strValuecolumn + GetStrintFormat(colitem.ColumnIndex, columnvalue, colitem.CharLength, colitem.ColumnAlignment, colitem.ColumnDataType) + " ";
                    }
                    Intlinecnt++;
                    WriteErrorLog(GetStrFontdt(strValuecolumn.ToString()), true);
                }

                strValuecolumn = "";
                if (strarr[2] != "")
                {
                    foreach (ColumnCollection colitem in colIndex)
                    {
                        string columnvalue = "";
                        if (colitem.ColumnName == "Doctor Name")
                        {
                            columnvalue = strarr[2];
                        }
                        else
                        {
                            columnvalue = "";
                        }
                        if (!string.IsNullOrEmpty(colitem.ColumnFormatter))
                        {
                            columnvalue = GetFormattedString(columnvalue, colitem.ColumnFormatter);
                        }
                        strValuecolumn = strValuecolumn + GetStrintFormat(colitem.ColumnIndex, columnvalue, colitem.CharLength, colitem.ColumnAlignment, colitem.ColumnDataType) + " ";
                    }
                    Intlinecnt++;
                    WriteErrorLog(GetStrFontdt(strValuecolumn.ToString()), true);
                }

                strValuecolumn = "";
                if (strarr[3] != "")
                {
                    foreach (ColumnCollection colitem in colIndex)
                    {
                        string columnvalue = "";
                        if (colitem.ColumnName == "Doctor Name")
                        {
                            columnvalue = strarr[3];
                        }
                        else
                        {
                            columnvalue = "";
                        }
                        if (!string.IsNullOrEmpty(colitem.ColumnFormatter))
                        {
                            columnvalue = GetFormattedString(columnvalue, colitem.ColumnFormatter);
                        }
                        strValuecolumn = strValuecolumn + GetStrintFormat(colitem.ColumnIndex, columnvalue, colitem.CharLength, colitem.ColumnAlignment, colitem.ColumnDataType) + " ";
                    }
                    Intlinecnt++;
                    WriteErrorLog(GetStrFontdt(strValuecolumn.ToString()), true);
                }
            }
            else if (rowcnt == 2)
            {
                strValuecolumn = "";
                if (strarr[2] != "")
                {
                    foreach (ColumnCollection colitem in colIndex)
                    {
                        string columnvalue = "";
                        if (colitem.ColumnName == "Doctor Name")
                        {
                            columnvalue = strarr[2];
                        }
                        else
                        {
                            columnvalue = "";
                        }
                        if (!string.IsNullOrEmpty(colitem.ColumnFormatter))
                        {
                            columnvalue = GetFormattedString(columnvalue, colitem.ColumnFormatter);
                        }
                        strValuecolumn = strValuecolumn + GetStrintFormat(colitem.ColumnIndex, columnvalue, colitem.CharLength, colitem.ColumnAlignment, colitem.ColumnDataType) + " ";
                    }
                    Intlinecnt++;
                    WriteErrorLog(GetStrFontdt(strValuecolumn.ToString()), true);
                }
            }
            else if (rowcnt == 3)
            {
                strValuecolumn = "";
                if (strarr[3] != "")
                {
                    foreach (ColumnCollection colitem in colIndex)
                    {
                        string columnvalue = "";
                        if (colitem.ColumnName == "Doctor Name")
                        {
                            columnvalue = strarr[3];
                        }
                        else
                        {
                            columnvalue = "";
                        }
                        if (!string.IsNullOrEmpty(colitem.ColumnFormatter))
                        {
                            columnvalue = GetFormattedString(columnvalue, colitem.ColumnFormatter);
                        }
                        strValuecolumn = strValuecolumn + GetStrintFormat(colitem.ColumnIndex, columnvalue, colitem.CharLength, colitem.ColumnAlignment, colitem.ColumnDataType) + " ";
                    }
                    Intlinecnt++;
                    WriteErrorLog(GetStrFontdt(strValuecolumn.ToString()), true);
                }
            }
        }
        /// <summary>
        /// Prints one ledger row and breaks when vcd_ledgercode changes. With PrintContinuePage, a
        /// rule and a blank line close the old ledger, and a page break follows only if the limit
        /// is passed. Without it, the page number is reset and every ledger starts on its own page
        /// numbered 1. Returns true once NewPage reports the end of the page range.
        /// </summary>
        bool PrintLedeger(DataRowView row)
        {
            bool exit = false;
            string str = "";
            if (GroupCode != "" && GroupCode != row["vcd_ledgercode"].ToString())
            {
                if (PrintContinuePage)
                {
                    strSpace = new string('-', IntLenght);
                    WriteErrorLog(GetStrFontdt(strSpace), true);
                    WriteErrorLog("", true);                  
                    Intlinecnt = Intlinecnt + 2;
                    if (Intlinecnt > IntNoofLine)
                    {
                       exit = NewPage("");
                    }
                }
                else
                {
                    IntpageNo = 0;
                    exit = NewPage("");
                }
            }
            GroupCode = row["vcd_ledgercode"].ToString();

            foreach (ColumnCollection item in colIndex)
            {
                string colValue = "";              
                // With UseColumnIndex, the row is read by the grid's column index instead of by
                // the bound field name.
                if (this.UseColumnIndex)
                {
                    colValue = row[item.ColumnIndex].ToString();
                }
                else
                {
                    colValue = row[item.SortMember].ToString();
                }
                if (!string.IsNullOrEmpty(item.ColumnFormatter))
                {
                    colValue = GetFormattedString(colValue, item.ColumnFormatter);
                }
                str = str + GetStrintFormat(item.ColumnIndex, colValue, item.CharLength, item.ColumnAlignment, item.ColumnDataType) + " ";
              
            }
            Intlinecnt++;
            WriteErrorLog(GetStrFontdt(str), true);
            // The blank spacing lines count toward the page limit.
            for (int intempty = 0; intempty < IntEmptyline; intempty++)
            {
                WriteErrorLog(GetStrFontdt(""), true);
                Intlinecnt++;
            }
            if (Intlinecnt > IntNoofLine)
            {
                exit = NewPage("");
            }
            return exit;
        }
        /// <summary>
        /// Prints one pack slip row, grouped by Bat_GodownId. The 50-line check runs before the
        /// row, not after it. A ColorMode of "98" draws a rule above the row, and "97" draws one
        /// below it.
        /// </summary>
        bool Printpackslip(DataRowView row)
        {
            bool exit = false;
            string str = "";
            if(Intlinecnt>50)
            {
                exit = NewPage("");
            }
            if (GroupCode != "" && GroupCode != row["Bat_GodownId"].ToString())
            {
                // When continuing on the same sheet, the old godown's block is closed with a rule,
                // the footer and the optional user line. The next godown then gets a fresh header
                // on the same sheet, counted as 8 lines, unless more than 43 lines are already
                // used, in which case a new page starts instead.
                if (PrintContinuePage)
                {
                    strSpace = new string('-', IntLenght);
                    WriteErrorLog(GetStrFontdt(strSpace), true);
                    Intlinecnt++;
                    if (strFooter != "")
                    {
                        int intsize = IntLenght - 10, lenth = strFooter.Length, counter = 0;
                        while (counter < lenth)
                        {
                            if (counter + intsize > lenth)
                            {
                                intsize = lenth - counter;
                            }
                            WriteErrorLog(GetStrFont(strFooter.Substring(counter, intsize), false), true);
                            Intlinecnt++;
                            counter = counter + intsize;
                        }
                    }
                    strSpace = new string(' ', 40);
                    if (ReportId != 3109 && GlobalVariables.GetConfiguration("RPTUNMAETIMEPRINT").Equals("1"))
                    {
                        WriteErrorLog(GetStrFont("User Name: " + GlobalVariables.userName.ToUpper() + "                Print Datetime: " + System.DateTime.Now.ToString("dd/MMM/yyyy H:mm:ss"), false), true);
                        Intlinecnt++;
                    }
                    WriteErrorLog("", true);
                    WriteErrorLog("", true);
                    Intlinecnt = Intlinecnt + 2;
                    if (Intlinecnt > 43)
                    {
                        exit = NewPage("");
                    }
                    else
                    {
                        PrintHeader("");
                        Intlinecnt = Intlinecnt + 8;
                    }
                }
                else
                {
                    // Otherwise each godown gets a new page. When PackSlipGodwiseinvprint is "1",
                    // the footer and user line are written under the old godown first. Page
                    // numbering restarts at 1.
                    if (GlobalVariables.GetConfiguration("PackSlipGodwiseinvprint").Equals("1"))
                    {
                        if (strFooter != "")
                        {
                            int intsize = IntLenght - 10, lenth = strFooter.Length, counter = 0;
                            while (counter < lenth)
                            {
                                if (counter + intsize > lenth)
                                {
                                    intsize = lenth - counter;
                                }
                                WriteErrorLog(GetStrFont(strFooter.Substring(counter, intsize), false), true);
                                counter = counter + intsize;
                            }
                        }
                        strSpace = new string(' ', 40);
                        if (ReportId != 3109 && GlobalVariables.GetConfiguration("RPTUNMAETIMEPRINT").Equals("1"))
                        {
                            WriteErrorLog(GetStrFont("User Name: " + GlobalVariables.userName.ToUpper() + "                Print Datetime: " + System.DateTime.Now.ToString("dd/MMM/yyyy H:mm:ss"), false), true);
                        }
                    }
                    IntpageNo = 0;
                    exit = NewPage("");
                }
            }
            // The key is stored after the comparison, so only a real change of godown causes a
            // break.
            GroupCode = row["Bat_GodownId"].ToString();
            if(row["ColorMode"].ToString() == "98")
            {
                strSpace = new string('-', IntLenght);
                WriteErrorLog(GetStrFontdt(strSpace), true);
                Intlinecnt++;
            }
            foreach (ColumnCollection item in colIndex)
            {
                string colValue = "";
                if (this.UseColumnIndex)
                {
                    colValue = row[item.ColumnIndex].ToString();
                }
                else
                {
                    colValue = row[item.SortMember].ToString();
                }
                if (!string.IsNullOrEmpty(item.ColumnFormatter))
                {
                    colValue = GetFormattedString(colValue, item.ColumnFormatter);
                }
                str = str + GetStrintFormat(item.ColumnIndex, colValue, item.CharLength, item.ColumnAlignment, item.ColumnDataType) + " ";
            }
            Intlinecnt++;
            WriteErrorLog(GetStrFontdt(str), true);
            if(row["ColorMode"].ToString() == "97")
            {
                strSpace = new string('-', IntLenght);
                WriteErrorLog(GetStrFontdt(strSpace), true);
                Intlinecnt++;
            }
            for (int intempty = 0; intempty < IntEmptyline; intempty++)
            {
                WriteErrorLog(GetStrFontdt(""), true);
                Intlinecnt++;
            }
            return exit;
        }
        /// <summary>
        /// Default row printer: builds one fixed-width line per row from colIndex, followed by
        /// IntEmptyline blank lines. The page total is written before NewPage, because NewPage
        /// clears the running totals. Returns true when the break went past ToPageNo.
        /// </summary>
        bool PrintDetailInfo(DataRowView row)
        {
            bool exit = false;
            string str = "";
            foreach (ColumnCollection item in colIndex)
            {
                string colValue = "";              
                if (this.UseColumnIndex)
                {
                    colValue = row[item.ColumnIndex].ToString();
                }
                else
                {
                    colValue = row[item.SortMember].ToString();
                }
                if (!string.IsNullOrEmpty(item.ColumnFormatter))
                {
                    colValue = GetFormattedString(colValue, item.ColumnFormatter);
                }
                str = str + GetStrintFormat(item.ColumnIndex, colValue, item.CharLength, item.ColumnAlignment, item.ColumnDataType) + " ";
              
            }
            Intlinecnt++;
            WriteErrorLog(GetStrFontdt(str), true);
            for (int intempty = 0; intempty < IntEmptyline; intempty++)
            {
                WriteErrorLog(GetStrFontdt(""), true);
                Intlinecnt++;
            }
            // The row is added to the running totals before any break, so it counts toward the
            // page it was printed on.
            if (BlnPagetotal)
            {
                Pagetotal(row);
            }
            if (Intlinecnt > IntNoofLine)
            {
                if (BlnPagetotal)
                {
                    PrintPageTotal();
                }
                exit = NewPage("");
            }
            return exit;
        }
        /// <summary>
        /// Writes a rule and one line that holds each column's running value where a column
        /// operation is set, with the label "Page Total/Count" in a column named Party. The values
        /// go through the column formatter, so a numeric column shows them in the configured
        /// decimal format.
        /// </summary>
        void PrintPageTotal()
        {
            string str = "";
            strSpace = new string('-', IntLenght);
            WriteErrorLog(GetStrFontdt(strSpace), true);
            Intlinecnt++;
            foreach (ColumnCollection item in colIndex)
            {
                string strcolvalue = "";
                if (item.ColumnOperation != "")
                {
                    strcolvalue = item.ColumnValue.ToString();
                }
                else if (item.ColumnName == "Party")
                {
                    strcolvalue = "Page Total/Count";
                }
                else
                {
                    strcolvalue = "";
                }
                if (!string.IsNullOrEmpty(item.ColumnFormatter))
                {
                    strcolvalue = GetFormattedString(strcolvalue, item.ColumnFormatter);
                }
                str = str + GetStrintFormat(item.ColumnIndex, strcolvalue, item.CharLength, item.ColumnAlignment, item.ColumnDataType) + " ";
            }
            Intlinecnt++;
            WriteErrorLog(GetStrFontdt(str), true);
        }
        /// <summary>
        /// Called from NewPage so that each page total starts from zero.
        /// </summary>
        void ClearpageTotal()
        {
            foreach (ColumnCollection item in colIndex)
            {
                item.ColumnValue = 0;
            }
        }
        /// <summary>
        /// Adds the row into colIndex. "Sum" columns add the cell converted to decimal, "Count"
        /// columns add one per row, and any other operation text adds nothing. A Sum column with
        /// cells 10 and 2.5 holds 12.5 after two rows.
        /// </summary>
        void Pagetotal(DataRowView GridRow)
        {
            foreach (ColumnCollection item in colIndex)
            {
                string strcolvalue = "";
                if (item.ColumnOperation != "")
                {
                    if (this.UseColumnIndex)
                    {
                        strcolvalue = GridRow[item.ColumnIndex].ToString();
                    }
                    else
                    {
                        strcolvalue = GridRow[item.SortMember].ToString();
                    }
                    if (item.ColumnOperation == "Sum")
                    {
                        item.ColumnValue = item.ColumnValue + CommonUtil.ConvertToDecimal(strcolvalue);
                    }
                    if (item.ColumnOperation == "Count")
                    {
                        item.ColumnValue++;
                    }
                }
            }
        }
        /// <summary>
        /// Ends the current page and starts the next. With ContinuePage false it writes a rule and
        /// a form feed and resets the line count. With ContinuePage true it writes the rule and two
        /// blank lines on the same sheet and adds them to the count, or adds 3 for report 3109. It
        /// then numbers the page, applies the page range and prints the header, and returns true
        /// without a header once the new page number is past ToPageNo.
        /// </summary>
        bool NewPage(string sfrmdate, bool ContinuePage = false)
        {
            ExitPage = false;
            // Totals are cleared here, so a caller must write its page total before calling.
            if (BlnPagetotal)
            {
                ClearpageTotal();
            }
            strSpace = new string('-', IntLenght);
            WriteErrorLog(GetStrFontdt(strSpace), true);

            if (ContinuePage == false)
            {
                WriteErrorLog(((char)12).ToString(), true);
                Intlinecnt = 0;
            }
            else
            {
                WriteErrorLog("", true);
                WriteErrorLog("", true);
                if (ReportId == 3109)
                {
                    Intlinecnt = Intlinecnt + 3;
                }
                else
                {
                    Intlinecnt = Intlinecnt + 2;
                }
            }

            IntpageNo = IntpageNo + 1;

            // When a start page is set, the spool file is truncated the first time that page
            // begins, with a fresh ESC @, so earlier pages are never sent. With FromPageNo 3, pages
            // 1 and 2 are written and then discarded when page 3 begins.
            if (FromPageNo > 0 && FromPageNo == IntpageNo && !FromPageReached)
            {
                FromPageReached = true;
                WriteErrorLog((char)27 + "@", false);
            }
            else
            {
                // With ToPageNo 4, the call that would start page 5 stops here and sets ExitPage.
                if (ToPageNo > 0 && IntpageNo > ToPageNo)
                {
                    ExitPage = true;
                    return true;
                }
            }
            if (ReportId == 3109)
            {
                SchPrintHeader(sfrmdate);
                // On a continued sheet, the report 3109 header lines are counted as 10.
                if (ContinuePage == true)
                {
                    Intlinecnt = Intlinecnt + 10;
                }
            }
            else if (ReportId == 0)
            {
                PrintEntryHeader();
            }
            else
            {
                PrintHeader(sfrmdate);
            }
            return ExitPage;
        }
        /// <summary>
        /// Header for runs without a report id. It builds colIndex from the visible text columns
        /// wider than 20 pixels, in display order, all left aligned as strings, and takes each
        /// column's summary operation from the property table when a row matches. It then writes
        /// the title block and the column header between '=' rules.
        /// </summary>
        public void PrintEntryHeader()
        {
            // Characters per column: with a one-character width of 8, a column 150 pixels wide
            // gives 150 / 8 = 18.75, which rounds to 19 characters.
            int charwidth = Convert.ToInt16(Math.Ceiling(Detailtext.WidthIncludingTrailingWhitespace));

            string strColHeader = "";
            // The old layout is dropped first, since every header call rebuilds it from the grid.
            colIndex.Clear();
            string _strAlign = "";
            foreach (DataGridColumn GridColumn in _grid.Columns.OrderBy(x => x.DisplayIndex))
            {
                if (GridColumn is DataGridTextColumn)
                {
                    DataGridTextColumn textCol = (DataGridTextColumn)GridColumn;
                    if (GridColumn.Width.DisplayValue > 20 && GridColumn.Visibility == System.Windows.Visibility.Visible)
                    {
                        int intLength = Convert.ToInt16(GridColumn.Width.DisplayValue / charwidth);
                        strColHeader = strColHeader + GetStrintFormat(-1, GridColumn.Header.ToString(), intLength, "left", "String") + " ";
                        DataRow[] Drow;
                        if (ColumnProperties != null)
                        {
                            Drow = ColumnProperties.Select(" rd_column_name='" + GridColumn.SortMemberPath + "'");
                            if (Drow != null && Drow.Length > 0)
                            {
                                _strAlign = Drow[0]["rd_sumoperations"].ToString();
                            }
                        }
                        else
                        {
                            _strAlign = "";
                        }
                        
                        string bindcol = GridColumn.SortMemberPath.ToString().Replace("[", "").Replace("]", "");
                        // The binding group name is stored as the column name, and the sort path
                        // without brackets is stored as the field to read from each row.
                        colIndex.Add(new ColumnCollection(_grid.Columns.IndexOf(GridColumn), textCol.DisplayIndex, textCol.Binding.BindingGroupName, intLength, "String", "left", "", bindcol,_strAlign, 0));
                    }
                }
            }
            PrintHeaderInfo(_ReportTitle, "");
            // The rule width follows the header text and is capped at the line limit.
            IntLenght = strColHeader.Trim().Length > IntMaxLenght ? IntMaxLenght : strColHeader.Trim().Length;
            // Passing the header through GetStrFont sets StrPrintFnt to the pitch its width needs,
            // and later detail lines reuse that prefix.
            strColHeader = GetStrFont(strColHeader);
            strSpace = new string('=', IntLenght);
            WriteErrorLog(GetStrFontdt(strSpace), true);
            WriteErrorLog(strColHeader, true);
            WriteErrorLog(GetStrFontdt(strSpace), true);
        }
        /// <summary>
        /// Looks up the column in the property table by its sort path with brackets removed. Only
        /// an rd_print_allowed value of "0" hides a column, so a missing table or a missing row
        /// allows printing.
        /// </summary>
        bool PrintAllowed(string columnname)
        {
            bool allowed = true;
            if (ColumnProperties != null)
            {
                columnname = columnname.ToString().Replace("[", "").Replace("]", "");
                DataRow[] Drow = ColumnProperties.Select(" rd_column_name='" + columnname + "'");
                if (Drow != null && Drow.Length > 0)
                {
                    if (Drow[0]["rd_print_allowed"].ToString().Equals("0"))
                    {
                        allowed = false;
                    }
                }
            }
            return allowed;
        }
        /// <summary>
        /// Header for report 3109. A fixed S.No column four characters wide comes first, followed
        /// by the grid columns in collection order. Hidden and narrow columns are skipped, as are
        /// those refused by PrintAllowed and the Place, Address, Bill Date and Customer Name
        /// columns. Every grid column must be an ExtendedDataGridTextColumn, or the casts throw.
        /// </summary>
        public void SchPrintHeader(string frmdate)
        {
            int charwidth = Convert.ToInt16(Math.Ceiling(Detailtext.WidthIncludingTrailingWhitespace));

            string strColHeader = "";
            string strColHeader1 = "";
            string strdr = "";
            colIndex.Clear();
            strColHeader = "S.No ";
            // The S.No entry has no field to read; SchPrintDetailInfo fills it from its own
            // counter.
            colIndex.Add(new ColumnCollection(0, 0, "S.No", 4, "numeric", "left", "", "", "", 0));
            foreach (DataGridTextColumn GridColumn in _grid.Columns)
            {
                ExtendedDataGridTextColumn txtcol = (ExtendedDataGridTextColumn)GridColumn;
                if (GridColumn.Width.DisplayValue > 20 && GridColumn.Visibility == Visibility.Visible && GridColumn.Header.ToString() != "Place" && GridColumn.Header.ToString() != "Address" && GridColumn.Header.ToString() != "Bill Date" && GridColumn.Header.ToString() != "Customer Name" && PrintAllowed(txtcol.SortMemberPath))
                {
                    int intLength = Convert.ToInt16(GridColumn.Width.DisplayValue / charwidth);
                    strColHeader = strColHeader + GetStrintFormat(-1, GridColumn.Header.ToString(), intLength, txtcol.ColumnAlignment, txtcol.ColumnDataType) + " ";
                    if (GridColumn.Header.ToString() == "Doctor Name")
                    {
                        strdr = "Patient Name & Address";
                    }
                    else
                    {
                        strdr = "";
                    }
                    // The second header row is blank except for "Patient Name & Address" under the
                    // Doctor Name column.
                    strColHeader1 = strColHeader1 + GetStrintFormat(-1, strdr, intLength, txtcol.ColumnAlignment, txtcol.ColumnDataType) + " ";

                    string bindcol = GridColumn.SortMemberPath.ToString().Replace("[", "").Replace("]", "");
                    colIndex.Add(new ColumnCollection(_grid.Columns.IndexOf(GridColumn), txtcol.DisplayIndex, txtcol.Header.ToString(), intLength, txtcol.ColumnDataType, txtcol.ColumnAlignment, txtcol.ColumnFormatter, bindcol, "", 0));
                }
            }
            // On page 1, when no date is given, the report date is taken from the first row.
            if (this.ReportId == 3109 && _grid.Items.Count > 0 && frmdate == "" && this.IntpageNo == 1)
            {
                DataRowView srow = (DataRowView)_grid.Items[0];
                frmdate = srow["sd_billdate"].ToString();
            }

            PrintHeaderInfo(_ReportTitle, frmdate);
            IntLenght = strColHeader.Trim().Length > IntMaxLenght ? IntMaxLenght : strColHeader.Trim().Length;
            strColHeader = GetStrFont(strColHeader, false);
            strColHeader1 = GetStrFont(strColHeader1, false);
            strSpace = new string('=', IntLenght);
            WriteErrorLog(GetStrFontdt(strSpace), true);
            WriteErrorLog(strColHeader, true);
            // The second row is shifted to start two characters before "Doctor" in the first row.
            // The header must therefore contain that word at position 2 or later; otherwise the
            // negative count makes the string constructor throw.
            strSpace = new string(' ', strColHeader.IndexOf("Doctor") - 2);
            strColHeader1 = strColHeader1.TrimStart(new char[] { ' ' });
            WriteErrorLog(GetStrFontdt(strSpace + strColHeader1), true);
            strSpace = new string('=', IntLenght);
            WriteErrorLog(GetStrFontdt(strSpace), true);
        }
        /// <summary>
        /// Header for reports with a non-zero id other than 3109. Visible columns wider than 20
        /// pixels, in display order and allowed by PrintAllowed, take type, alignment, formatter
        /// and summary operation from the property table. When no row matches, the defaults are
        /// string, left alignment, no format and no operation. ColumnProperties must not be null
        /// here, because Select is called on it directly.
        /// </summary>
        public void PrintHeader(string frmdate)
        {
            int charwidth = Convert.ToInt16(Math.Ceiling(Detailtext.WidthIncludingTrailingWhitespace));

            string strColHeader = "";
            string _strAlign = "";

            colIndex.Clear();
            foreach (DataGridColumn GridColumn in _grid.Columns.OrderBy(x => x.DisplayIndex))
            {
                if (GridColumn.Width.DisplayValue > 20 && GridColumn.Visibility == System.Windows.Visibility.Visible && PrintAllowed(GridColumn.SortMemberPath))
                {
                    DataRow[] Drow;
                    ColumnDataType = "string";
                    ColumnAlignment = "left";
                    ColumnFormatter = "";
                    _strAlign = "";
                    Drow = ColumnProperties.Select(" rd_column_name='" + GridColumn.SortMemberPath + "'");
                    if (Drow != null && Drow.Length > 0)
                    {
                        ColumnDataType = Drow[0]["rd_column_type"].ToString();
                        ColumnAlignment = Drow[0]["rd_column_align"].ToString();
                        ColumnFormatter = Drow[0]["rd_column_format"].ToString();
                        _strAlign = Drow[0]["rd_sumoperations"].ToString();
                    }

                    int intLength = Convert.ToInt16(GridColumn.Width.DisplayValue / charwidth);
                    strColHeader = strColHeader + GetStrintFormat(-1, GridColumn.Header.ToString(), intLength, ColumnAlignment, ColumnDataType) + " ";

                    string bindcol = GridColumn.SortMemberPath.ToString().Replace("[", "").Replace("]", "");
                    colIndex.Add(new ColumnCollection(_grid.Columns.IndexOf(GridColumn), GridColumn.DisplayIndex, GridColumn.Header.ToString(), intLength, ColumnDataType, ColumnAlignment, ColumnFormatter, bindcol,_strAlign, 0));
                }
            }
            // On page 1 with no date given, report 3109 takes the date from the first row; the
            // check stays here as well as in SchPrintHeader.
            if (this.ReportId == 3109 && _grid.Items.Count > 0 && frmdate == "" && this.IntpageNo == 1)
            {
                DataRowView srow = (DataRowView)_grid.Items[0];
                frmdate = srow["sd_billdate"].ToString();
            }
            // The title block is written before the layout width is set, so it uses the width left
            // by the previous header.
            PrintHeaderInfo(_ReportTitle, frmdate);
            IntLenght = strColHeader.Trim().Length > IntMaxLenght ? IntMaxLenght : strColHeader.Trim().Length;
            strColHeader = GetStrFont(strColHeader);
            strSpace = new string('=', IntLenght);
            WriteErrorLog(GetStrFontdt(strSpace), true);
            WriteErrorLog(strColHeader, true);
            WriteErrorLog(GetStrFontdt(strSpace), true);
        }
        /// <summary>
        /// Writes one totals line from the first row of the summary table, reading each layout
        /// column's SortMember field. The column with display index 0 gets "Total " in front, so a
        /// value of 25 prints as "Total 25". Does nothing without a summary table, and expects at
        /// least one row when a table is given.
        /// </summary>
        public void PrintFooter()
        {
            if (_SummaryData == null)
            {
                return;
            }
            DataRow dr = _SummaryData.Rows[0];
            string strColHeader = "";
            foreach (ColumnCollection item in colIndex)
            {
                string bindcol;
                if (!string.IsNullOrWhiteSpace(item.SortMember))
                {
                    bindcol = dr[item.SortMember].ToString();
                }
                else
                {
                    bindcol = "";
                }
                if (item.ColumnDisplayIndex == 0)
                {
                    if (bindcol == "")
                    {
                        bindcol = "Total ";
                    }
                    else
                    {
                        bindcol = "Total " + bindcol;
                    }
                }
                if (!string.IsNullOrEmpty(item.ColumnFormatter))
                {
                    bindcol = GetFormattedString(bindcol, item.ColumnFormatter);
                }
                strColHeader = strColHeader + GetStrintFormat(item.ColumnIndex, bindcol, item.CharLength, item.ColumnAlignment, item.ColumnDataType) + " ";
            }
            Intlinecnt++;
            WriteErrorLog(GetStrFontdt(strColHeader), true);
        }
        /// <summary>
        /// Writes each footer grid as a titled block: an optional title, a right-aligned header
        /// line, a rule, one line per row and a closing line of spaces. A page break is checked
        /// before each block and after each row. A break past ToPageNo before a block ends the
        /// whole summary, while one during the rows ends only that block's rows.
        /// </summary>
        void PrintFooterSummary()
        {           
            int gridcnt = 0;
            bool exit = false;
            if (_FooterSummary == null)
            {
                return;
            }
            if (_FooterSummary.Count == 0)
            {
                return;
            }
            foreach (DataGrid dgridfoot in _FooterSummary)
            {
                string strrowsmry = "";
                int charwidth = Convert.ToInt16(Math.Ceiling(Detailtext.WidthIncludingTrailingWhitespace));
                if (Intlinecnt > IntNoofLine)
                {
                    exit = NewPage("");
                }

                if (exit)
                    return;
                if(_Footertitle != null)
                {
                    // _Footertitle needs an entry for every footer grid, because it is read by
                    // position.
                    WriteErrorLog((char)15 + GetStrFontdt(_Footertitle[gridcnt]), true);                    
                }
                gridcnt++;
                foreach (DataGridTextColumn item in dgridfoot.Columns)
                {
                    if (item.Width.DisplayValue > 20 && item.Visibility == System.Windows.Visibility.Visible)
                    {
                        int intLength = Convert.ToInt16(item.Width.DisplayValue / charwidth);
                        strrowsmry = strrowsmry + GetStrintFormat(-1, item.Header.ToString(), intLength, "right", "string") + " ";
                    }
                }
                Intlinecnt++;                
                WriteErrorLog(GetStrFontdt(strrowsmry), true);
                strSpace = new string('-', IntLenght);
                WriteErrorLog(GetStrFontdt(strSpace), true);

                foreach (DataRowView frow in dgridfoot.Items)
                {
                    strrowsmry = "";
                    foreach (DataGridTextColumn itemCol in dgridfoot.Columns)
                    {
                        string bindcol = itemCol.Header.ToString();
                        if (itemCol.Width.DisplayValue > 20 && itemCol.Visibility == System.Windows.Visibility.Visible)
                        {
                            string strcolvalue = "";
                            int intLength = Convert.ToInt16(itemCol.Width.DisplayValue / charwidth);
                            if (UseColumnIndex)
                            {
                                // With UseColumnIndex the cell is read by the column's display
                                // index; otherwise it is read by the sort path with brackets
                                // removed.
                                strcolvalue = frow[itemCol.DisplayIndex].ToString();
                            }
                            else
                            {
                                bindcol = itemCol.SortMemberPath.ToString().Replace("[", "").Replace("]", "");
                                strcolvalue = frow[bindcol].ToString();
                            }
                            strrowsmry = strrowsmry + GetStrintFormat(0, strcolvalue, intLength, "right", "string") + " ";
                        }
                    }
                    Intlinecnt++;
                    WriteErrorLog(GetStrFontdt(strrowsmry), true);
                    if (Intlinecnt > IntNoofLine && NewPage(""))
                    {
                        break;
                    }
                }
                // The closing line of spaces is IntLenght wide and is not counted in Intlinecnt.
                strSpace = new string(' ', IntLenght);
                WriteErrorLog(GetStrFontdt(strSpace), true);
            }
        }
        /// <summary>
        /// Checks each installed printer name in turn and returns the first one flagged as the
        /// default, or an empty string when none is.
        /// </summary>
        string GetDefaultPrinter()
        {
            PrinterSettings printerSettings = new PrinterSettings();
            foreach (string printer in PrinterSettings.InstalledPrinters)
            {
                printerSettings.PrinterName = printer;
                if (printerSettings.IsDefaultPrinter) return printer;
            }
            return string.Empty;
        }
        /// <summary>
        /// Puts the current pitch prefix in front of a detail or rule line, first cutting the
        /// trimmed text to IntMaxLenght when it is longer. Text within the limit keeps its
        /// surrounding spaces.
        /// </summary>
        string GetStrFontdt(string text)
        {
            string strFnt = text;
            if (text.Trim().Length > IntMaxLenght)
            {
                 strFnt = text.Trim().Substring(0,IntMaxLenght) ;
            }
            strFnt = StrPrintFnt + strFnt;
            return strFnt;
        }
        /// <summary>
        /// Chooses a printer control prefix from the trimmed length of a title or header line and
        /// remembers it in StrPrintFnt. On paper "136" the bands are 137 to 162, 163 to 232, and
        /// 233 up to IntMaxLenght; on any other paper they are 81 to 94, 95 to 135, and 136 up to
        /// the limit. Shorter text gets no prefix and leaves StrPrintFnt unchanged. So a
        /// 100-character header on paper "80" gets the middle band's prefix.
        /// </summary>
        string GetStrFont(string text,bool BlnBold = false)
        {
            string strFnt = "";
            // Report 3109 keeps trailing spaces, and other reports drop them.
            if (this.ReportId == 3109)
            {                
                strFnt = text;
            }
            else
            {
                if (string.IsNullOrEmpty(text))
                {
                    strFnt = "";                    
                }
                else
                {
                    strFnt = text.TrimEnd();
                }
            }
            if(StrPrintPaper == "136")
            {
                if (strFnt.Trim().Length > IntMaxLenght)
                {
                    strFnt = strFnt.Trim().Substring(0, IntMaxLenght);
                }

                // The bold form wraps the text in control codes and does not change StrPrintFnt.
                if (BlnBold)
                {
                    strFnt = ((char)14) + strFnt + ((char)18) + ((char)20); // Used For Company Name
                }
                else if (strFnt.Trim().Length > 136 && strFnt.Trim().Length < 163)
                {
                    strFnt = ((char)27) + "M" + strFnt;
                    StrPrintFnt = ((char)27) + "M";
                }
                else if (strFnt.Trim().Length >= 163 && strFnt.Trim().Length < 233)
                {
                    strFnt = ((char)15) + strFnt;
                    StrPrintFnt = ((char)15).ToString();
                }
                else if (strFnt.Trim().Length >= 233 && strFnt.Trim().Length <= IntMaxLenght)
                {
                    strFnt = ((char)27) + "M" + ((char)15) + strFnt;
                    StrPrintFnt = ((char)27) + "M" + ((char)15);
                }
            }
            else
            {
                if (strFnt.Trim().Length > IntMaxLenght)
                {
                    strFnt = strFnt.Trim().Substring(0, IntMaxLenght);
                }

                if (BlnBold)
                {
                    strFnt = ((char)14) + strFnt + ((char)18) + ((char)20); // Used For Company Name
                }
                else if (strFnt.Trim().Length > 80 && strFnt.Trim().Length < 95)
                {
                    strFnt = ((char)27) + "M" + strFnt;
                    StrPrintFnt = ((char)27) + "M";
                }
                else if (strFnt.Trim().Length >= 95 && strFnt.Trim().Length < 136)
                {
                    strFnt = ((char)15) + strFnt;
                    StrPrintFnt = ((char)15).ToString();
                }
                else if (strFnt.Trim().Length >= 136 && strFnt.Trim().Length <= IntMaxLenght)
                {
                    strFnt = ((char)27) + "M" + ((char)15) + strFnt;
                    StrPrintFnt = ((char)27) + "M" + ((char)15);
                }
            }            
            return strFnt;
        }
        /// <summary>
        /// Fits one cell into a fixed width. For type "int" with a numeric value, the text becomes
        /// its whole-number form, and a zero becomes the configured IfvalueZeroprintcharater. Text
        /// longer than the width is cut from the trimmed original, which also replaces the int
        /// form. "left" or empty alignment pads on the right and "right" pads on the left, so "Qty"
        /// in width 6, right aligned, becomes three spaces followed by Qty; any other alignment
        /// value stays unpadded.
        /// </summary>
        string GetStrintFormat(int columIndex,string text, int maxwidth, string alignment, string datatype)
        {
            string cutext = text.Trim();
            // Dots are removed before the number check, so decimal text counts as numeric here
            // too.
            if (datatype == "int" && CommonUtil.CheckIsNumber(text.Replace(".","")))
            {
                cutext = CommonUtil.ConvertToInt(text).ToString();
                if (CommonUtil.ConvertToInt(cutext) == 0 && !string.IsNullOrEmpty(text))
                {
                    cutext = GlobalVariables.GetConfiguration("IfvalueZeroprintcharater");
                }
                else if(string.IsNullOrEmpty(text))
                {
                    cutext = "";
                }
            }
            if (text.Trim().Length > maxwidth)
            {
                cutext = text.Trim().Substring(0, maxwidth);
            }
            if (alignment.ToLower().Equals("left") || alignment.ToLower().Equals(""))
            {
                cutext = cutext.PadRight(maxwidth);
            }
            else if (alignment.ToLower().Equals("right"))
            {
                cutext = cutext.PadLeft(maxwidth);
            }
            return cutext;
        }
        /// <summary>
        /// Applies a column format by name. The text comes back unchanged for an unknown name or
        /// when parsing throws, because the exception is caught. "monthyear" gives dd/MM/yyyy when
        /// ExpiryDateFormat is "2" and MM/yy otherwise, and "date" uses the global date format.
        /// Empty input gives empty output for both.
        /// </summary>
        string GetFormattedString(string text, string formatter)
        {
            string returnValue = text;
            try
            {
                switch (formatter)
                {
                    case "monthyear":
                        if (GlobalVariables.GetConfiguration("ExpiryDateFormat").Equals("2"))
                        {
                            if (!string.IsNullOrEmpty(returnValue))
                            {
                                DateTime date = DateTime.Parse(returnValue);
                                returnValue = date.ToString("dd/MM/yyyy");
                            }
                            else
                            {
                                return "";
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(returnValue))
                            {
                                DateTime date = DateTime.Parse(returnValue);
                                returnValue = date.ToString("MM/yy");
                            }
                            else
                            {
                                return "";
                            }
                        }
                        break;
                    case "date":
                            if (!string.IsNullOrEmpty(returnValue))
                            {
                                DateTime date = DateTime.Parse(returnValue);
                              
                                    returnValue = date.ToString(GarreDor.Common.GlobalVariables.DateFormat);
                               
                            }
                            else
                            {
                                return "";
                            }
                        break;
                    // "numeric" uses the global decimal format, and a zero result becomes the
                    // configured zero character. Empty text counts as 0, so it becomes that
                    // character as well.
                    case "numeric":
                        decimal value = 0;
                        if (!string.IsNullOrEmpty(text) && text.Length > 0)
                        {
                            value = Convert.ToDecimal(text);
                        }
                        returnValue = string.Format(GlobalVariables.DecimalFormat, value);
                        if (CommonUtil.ConvertToDecimal(returnValue) == 0 && !string.IsNullOrEmpty(returnValue))
                        {
                            returnValue = GlobalVariables.GetConfiguration("IfvalueZeroprintcharater");
                        }
                        break;
                    // "nodecimal" rounds to a whole number, so 12.7 gives 13, with the same zero
                    // replacement.
                    case "nodecimal":
                        decimal value1 = 0;
                        if (!string.IsNullOrEmpty(text) && text.Length > 0)
                        {
                            value1 = Convert.ToDecimal(text);
                        }
                        returnValue = string.Format("{0:0}", value1);
                        if (CommonUtil.ConvertToInt(returnValue) == 0 && !string.IsNullOrEmpty(returnValue))
                        {
                            returnValue = GlobalVariables.GetConfiguration("IfvalueZeroprintcharater");
                        }
                        break;
                    // "int" keeps the text as it is and only replaces zero.
                    case "int":
                        returnValue = text;
                        if (CommonUtil.ConvertToInt(returnValue) == 0 && !string.IsNullOrEmpty(returnValue))
                        {
                            returnValue = GlobalVariables.GetConfiguration("IfvalueZeroprintcharater");
                        }
                        break;
                }
            }
            catch (Exception)
            {

            }
            return returnValue;
        }       
        /// <summary>
        /// Sends one fixed line of text to the given LPrinter.
        /// </summary>
        void PrintHeaderInfo(LPrinter MyPrinter)
        {
            MyPrinter.Print("Calleria software Technologies pvt ltd");
        }       
        /// <summary>
        /// Writes the title block at the top of each page: the company name in the bold form, then
        /// the company street, address and place lines for report 3109. Next come the title with
        /// the page number, followed by the subtitles for other reports or the report date for
        /// 3109.
        /// </summary>
        void PrintHeaderInfo(string StrRptHeader,string fromdate)
        {
            WriteErrorLog(GetStrFont(GlobalVariables.CompanyName,true),true);
            DataRow dr = GlobalVariables.GetCurrentCompanyInfo();
            if (ReportId == 3109)
            {
                WriteErrorLog((char)15 + GetStrFontdt(dr["cmp_street"].ToString()), true);
                WriteErrorLog((char)15 + GetStrFontdt(dr["cmp_address"].ToString()), true);
                WriteErrorLog((char)15 + GetStrFontdt(dr["cmp_place"].ToString() + "," + dr["cmp_city"].ToString() + "-" + dr["cmp_pincode"].ToString()), true);
            }
            strSpace = new string(' ', 25);
            
            // The page number shown is the current IntpageNo, so NewPage has to update it before
            // the header is written.
            WriteErrorLog(GetStrFont(StrRptHeader + "               Page No :" + IntpageNo),true);
            if (_SubTitle != "" && ReportId != 3109)
            {
                WriteErrorLog(GetStrFont(_SubTitle),true);
            }
            if (_SubTitle1 != "" && ReportId != 3109)
            {
                WriteErrorLog(GetStrFont(_SubTitle1), true);
            }           
            if (fromdate != "" && ReportId == 3109)
            {
                DateTime dt1 = CommonUtil.ParseDate(fromdate);
                WriteErrorLog(GetStrFont("Report Date : " + dt1.ToString(GarreDor.Common.GlobalVariables.DateFormat)),true);
            }
        }       
        /// <summary>
        /// Returns the full name of the local print server's default queue.
        /// </summary>
        string GetPrinterName()
        {
            var server = new PrintServer();
            var queues = server.GetPrintQueues(new[]
                                                      {
                                                          EnumeratedPrintQueueTypes.Connections,
                                                          EnumeratedPrintQueueTypes.Local
                                                      });

            PrintQueue pq = new LocalPrintServer().DefaultPrintQueue;
            return pq.FullName;
        }
        /// <summary>
        /// Writes one line to ReportLog.txt in a log folder in the parent of the working directory,
        /// creating the folder when needed. Blnappend false recreates the file and true adds to it,
        /// and a missing file is created either way. Each call opens and closes the file and
        /// records the path in FileName. Any exception is caught, and that line is not written.
        /// </summary>
        void WriteErrorLog(string message, bool Blnappend = true)
        {
            string dtpath = "";
            try
            {
                dtpath = Path.Combine(Environment.CurrentDirectory, "../log");
                if (!Directory.Exists(dtpath))
                {
                    Directory.CreateDirectory(dtpath);
                }
                dtpath = dtpath + "/ReportLog.txt";
                FileName = dtpath;
                FileStream filestrm;
                if (!File.Exists(dtpath))
                {
                    filestrm = new FileStream(dtpath, FileMode.OpenOrCreate);
                }
                else
                {
                    if (Blnappend == true)
                    {
                        filestrm = new FileStream(dtpath, FileMode.Append);
                    }
                    else
                    {
                        filestrm = new FileStream(dtpath, FileMode.Create);
                    }
                }
                using (StreamWriter streamWriter = new StreamWriter(filestrm))
                {
                    streamWriter.WriteLine(message);
                    streamWriter.Flush();
                    streamWriter.Close();
                }
                filestrm.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
