/*
 * Shows print options for a report grid and passes the chosen settings to a PrintOptionModel,
 * which does the actual printing or preview. The constructor loads the report's columns, titles,
 * summaries and footers into the model and binds it as the data context. After rendering, the
 * printer type, paper and printer saved for this report id are restored, and the radio buttons
 * switch which controls apply to dot-matrix ("D") or laser ("L") output. On print, the settings
 * are saved per report id before the model's Print is called, and the window closes only when
 * Print returns true.
 */
namespace ReportControl
{
    using PrjPrinter;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using GarreDor.Common;

    public partial class PrintOptionWindow : Window
    {
        /// <summary>
        /// Model from PrintOptionModel.Instance(); every option in the window binds to it and
        /// printing runs through its Print method.
        /// </summary>
        private PrintOptionModel pom;
        /// <summary>
        /// Holds a BillPrinter only while a profile print runs and is reset to null right after.
        /// </summary>
        private BillPrinter Prnt;
        /// <summary>
        /// Starts true and is set false only by Escape or the close image, so a caller can tell
        /// those cancels from a close after printing.
        /// </summary>
        public bool BlnPrint = true;
        /// <summary>
        /// The optional footer, summary-title and subtitle parameters default to empty strings or
        /// null; a null summary-title list is handled when the profile print builds its footer
        /// text.
        /// </summary>
        public PrintOptionWindow(DataTable ColProps, DataGrid grid, string ReportTitle, DataTable SummariesTable, string SubTitle, int ReportId, bool UseColumnIndex, string Strfooter = "", List<DataGrid> FooterData = null, List<string> strsummtile = null, string PaperFooter = "", string SubTitle1 = "")
        {
            this.pom = PrintOptionModel.Instance();
            this.InitializeComponent();
            base.DataContext = this.pom;
            this.pom.Properties = ColProps;
            this.pom.ReportGrid = grid;
            this.pom.ReportTitle = ReportTitle;
            this.pom.SummaryData = SummariesTable;
            this.pom.SubTitle = SubTitle;
            this.pom.ReportId = ReportId;
            this.pom.StrFooter = Strfooter;
            this.pom.UseColumnIndex = UseColumnIndex;
            this.pom.FooterData = FooterData;
            this.pom.Footertile = strsummtile;
            this.pom.SubTitle1 = SubTitle1;
            this.pom.paperFootertile = PaperFooter;
            // Restoring saved settings waits until the content has rendered, so the radio buttons
            // and checkbox it toggles are already laid out.
            base.ContentRendered += new EventHandler(this.PrintOptionWindow_ContentRendered);
            base.KeyDown += new KeyEventHandler(this.PrintOptionWindow_KeyDown);
            // The Windows-print checkbox is shown only for report 314001; whether it is enabled
            // follows the printer type.
            if (this.pom.ReportId == 314001)
            {
                this.chkwinprint.Visibility = Visibility.Visible;
            }
            // A configured default of "LAS" preselects Laser here; ContentRendered later checks
            // one of the radio buttons again based on PrinterType.
            if (GlobalVariables.GetConfiguration("DFReportPrint").Equals("LAS"))
            {
                this.Laser.IsChecked = true;
            }
            this.BlnPrint = true;
        }

        /// <summary>
        /// Shared by the print and preview buttons: only a sender named "btnPrint" prints, and any
        /// other button is treated as preview.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            bool blnWIN;
            List<GarreDor.Common.KeyValuePair> lstParams;
            bool? nullable = this.chkwinprint.IsChecked;
            // An unset (null) checkbox state counts as false.
            blnWIN = nullable.GetValueOrDefault() && nullable.HasValue;
            bool isPrintPreview = !(sender as Button).Name.Equals("btnPrint");
            try
            {
                // Choices are stored per report id only for a real print with a positive id, so
                // previewing never overwrites them; the Last* globals below are updated for
                // preview too.
                if (this.pom.ReportId > 0)
                {
                    if (!isPrintPreview)
                    {
                        ClsCommon.SaveSetting("Calleria", "ReportsPaper", this.pom.ReportId.ToString(), this.pom.CurrentPaper);
                    }
                    if (!isPrintPreview)
                    {
                        ClsCommon.SaveSetting("Calleria", "ReportsPrinter", this.pom.ReportId.ToString(), this.pom.CurrentPrinter);
                    }
                    if (!isPrintPreview)
                    {
                        ClsCommon.SaveSetting("Calleria", "ReportsPrinttype", this.pom.ReportId.ToString(), this.pom.PrinterType);
                    }
                    if (!isPrintPreview)
                    {
                        ClsCommon.SaveSetting("Calleria", "ReportsPrintWIN", this.pom.ReportId.ToString(), blnWIN ? "1" : "0");
                    }
                }
                GlobalVariables.LastPrintertype = this.pom.PrinterType;
                GlobalVariables.LastPrintPaper = this.pom.CurrentPaper;
                GlobalVariables.LastPrinter = this.pom.CurrentPrinter;
            }
            catch
            {
            }
            // A real print of report 3109 is logged through dbo.SavePrintReportlog with mode "P"
            // and a filter made of both subtitles joined by two spaces; logging errors are
            // ignored.
            if (!isPrintPreview && (this.pom.ReportId == 3109))
            {
                try
                {
                    lstParams = new List<GarreDor.Common.KeyValuePair>();
                    lstParams.Add(new GarreDor.Common.KeyValuePair("@Reportid", this.pom.ReportId));
                    lstParams.Add(new GarreDor.Common.KeyValuePair("@companycode", GlobalVariables.companyCode));
                    lstParams.Add(new GarreDor.Common.KeyValuePair("@Mode", "P"));
                    lstParams.Add(new GarreDor.Common.KeyValuePair("@Userid", GlobalVariables.UserId));
                    lstParams.Add(new GarreDor.Common.KeyValuePair("@SystemName", Environment.MachineName));
                    lstParams.Add(new GarreDor.Common.KeyValuePair("@Filter", this.pom.SubTitle1 + "  " + this.pom.SubTitle));
                    new DatabaseUtil().ExecuteNonQueryProcedure("dbo.SavePrintReportlog", lstParams, null, null).ToString();
                }
                catch
                {
                }
            }
            // If Print returns false the window stays open, so the user can change options and try
            // again.
            if (this.pom.Print(isPrintPreview, blnWIN))
            {
                base.Close();
            }
        }

        /// <summary>
        /// Logs report 3109 the same way as a real print, then prints through BillPrinter when a
        /// pre-print profile exists for this report id.
        /// </summary>
        private void BtnProfilePrint_Click(object sender, RoutedEventArgs e)
        {
            if (this.pom.ReportId == 3109)
            {
                try
                {
                    List<GarreDor.Common.KeyValuePair> lstParams = new List<GarreDor.Common.KeyValuePair>();
                    lstParams.Add(new GarreDor.Common.KeyValuePair("@Reportid", this.pom.ReportId));
                    lstParams.Add(new GarreDor.Common.KeyValuePair("@companycode", GlobalVariables.companyCode));
                    lstParams.Add(new GarreDor.Common.KeyValuePair("@Mode", "P"));
                    lstParams.Add(new GarreDor.Common.KeyValuePair("@Userid", GlobalVariables.UserId));
                    lstParams.Add(new GarreDor.Common.KeyValuePair("@SystemName", Environment.MachineName));
                    lstParams.Add(new GarreDor.Common.KeyValuePair("@Filter", this.pom.SubTitle1 + "  " + this.pom.SubTitle));
                    new DatabaseUtil().ExecuteNonQueryProcedure("dbo.SavePrintReportlog", lstParams, null, null).ToString();
                }
                catch
                {
                }
            }
            // The PPF_Sht value found for this report id is passed as the first argument to
            // ReportPrint; an empty result skips printing entirely.
            string strPrinterName = new DatabaseUtil().GetValue("Select PPF_Sht from PrePrint_ProfileFor  where PPF_ReportID='" + this.pom.ReportId + "'", "", false).ToString();
            if (!string.IsNullOrEmpty(strPrinterName))
            {
                // Single quotes are doubled so the company code stays inside the SQL string
                // literal.
                string strCompanyCode = Convert.ToString((object)GlobalVariables.companyCode).Replace("'", "''");
                DataTable RptHdr = new DatabaseUtil().ExecuteQuery("Select * from QryPrntReportHdr where cmp_id='" + strCompanyCode + "'", false);
                // Only the first header row is overwritten with the current title, subtitle and
                // footers; summary-title lines are joined with newlines, or left empty when the
                // list is null.
                if (RptHdr != null && RptHdr.Rows.Count > 0)
                {
                    RptHdr.Rows[0]["Report_Title"] = this.pom.ReportTitle;
                    RptHdr.Rows[0]["SubTilte"] = this.pom.SubTitle;
                    RptHdr.Rows[0]["FooterText"] = this.pom.StrFooter;
                    RptHdr.Rows[0]["FooterText1"] = (this.pom.Footertile != null) ? string.Join(Environment.NewLine, this.pom.Footertile) : "";
                }
                // The grid's ItemsSource must be a DataView; ToTable builds a new table from the
                // view's rows in view order.
                DataTable dtReport = ((DataView) this.pom.ReportGrid.ItemsSource).ToTable();
                this.Prnt = new BillPrinter();
                this.Prnt.ReportPrint(strPrinterName, this.pom.ReportId, RptHdr, dtReport, false);
                this.Prnt = null;
            }
        }

        /// <summary>
        /// Sets PrinterType from the checked radio button's Tag, then enables preview and page
        /// split only for "L", and the page range and Windows-print checkbox only for "D"; each
        /// control is null-checked before use.
        /// </summary>
        private void DotMatrix_Checked(object sender, RoutedEventArgs e)
        {
            string strPaper;
            if ((sender as RadioButton).IsChecked.Value)
            {
                this.pom.PrinterType = (sender as RadioButton).Tag.ToString();
            }
            if (this.btnPrintPreview != null)
            {
                this.btnPrintPreview.IsEnabled = (this.pom.PrinterType != null) && this.pom.PrinterType.Equals("L");
            }
            if (this.txtFromPage != null)
            {
                this.txtFromPage.IsEnabled = (this.pom.PrinterType != null) && this.pom.PrinterType.Equals("D");
            }
            if (this.txtToPage != null)
            {
                this.txtToPage.IsEnabled = (this.pom.PrinterType != null) && this.pom.PrinterType.Equals("D");
            }
            if (this.chkwinprint != null)
            {
                this.chkwinprint.IsEnabled = (this.pom.PrinterType != null) && this.pom.PrinterType.Equals("D");
            }
            if (this.txtPageSplit != null)
            {
                this.txtPageSplit.IsEnabled = (this.pom.PrinterType != null) && this.pom.PrinterType.Equals("L");
            }
            // A saved paper of "80" or "136" is applied only for dot-matrix, and any other saved
            // paper only for laser; for example, a saved "136" while Laser is checked leaves
            // CurrentPaper unchanged.
            if (this.pom.ReportId > 0)
            {
                strPaper = ClsCommon.GetSetting("Calleria", "ReportsPaper", this.pom.ReportId.ToString(), "");
                if (!string.IsNullOrEmpty(strPaper))
                {
                    if ((strPaper != "80") && (strPaper != "136"))
                    {
                        if (!this.pom.PrinterType.Equals("D"))
                        {
                            this.pom.CurrentPaper = strPaper;
                        }
                    }
                    else if (this.pom.PrinterType.Equals("D"))
                    {
                        this.pom.CurrentPaper = strPaper;
                    }
                }
            }
        }

        /// <summary>
        /// Clicking the close image counts as a cancel.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.BlnPrint = false;
            base.Close();
        }

        /// <summary>
        /// The default printer is set first so that a saved printer, when one exists, replaces it
        /// further down.
        /// </summary>
        private void PrintOptionWindow_ContentRendered(object sender, EventArgs e)
        {
            this.pom.CurrentPrinter = this.pom.GetDefaultPrinterName();
            if ((this.pom.PrinterType != null) && this.pom.PrinterType.Equals("D"))
            {
                this.DotMatrix.IsChecked = true;
            }
            else
            {
                this.Laser.IsChecked = true;
            }
            if (this.pom.ReportId == 314001)
            {
                this.chkwinprint.Visibility = Visibility.Visible;
                if (this.pom.PrinterType.Equals("D"))
                {
                    this.chkwinprint.IsEnabled = true;
                }
            }
            // The profile-print button is made visible only when exactly one profile row exists
            // for this report id; with zero or several rows its visibility is left as it was.
            int count = CommonUtil.ConvertToInt(new DatabaseUtil().GetValue("Select Count(0) from PrePrint_ProfileFor  where PPF_ReportID='" + this.pom.ReportId + "' ", "0", false).ToString());
            if (count == 1)
            {
                this.BtnProfilePrint.Visibility = Visibility.Visible;
            }
            // Uses the same paper rule as DotMatrix_Checked; the saved Windows-print flag ("1"
            // means checked, default "0") is restored only for dot-matrix with paper 80 or 136
            // while the checkbox is visible.
            try
            {
                if (this.pom.ReportId > 0)
                {
                    string strPaper = ClsCommon.GetSetting("Calleria", "ReportsPaper", this.pom.ReportId.ToString(), "");
                    string strPrinter = ClsCommon.GetSetting("Calleria", "ReportsPrinter", this.pom.ReportId.ToString(), "");
                    if (!string.IsNullOrEmpty(strPaper))
                    {
                        if ((strPaper == "80") || (strPaper == "136"))
                        {
                            if (this.pom.PrinterType.Equals("D"))
                            {
                                this.pom.CurrentPaper = strPaper;
                                if (this.chkwinprint.Visibility == Visibility.Visible)
                                {
                                    this.chkwinprint.IsChecked = ClsCommon.GetSetting("Calleria", "ReportsPrintWIN", this.pom.ReportId.ToString(), "0") == "1";
                                }
                            }
                        }
                        else if (!this.pom.PrinterType.Equals("D"))
                        {
                            this.pom.CurrentPaper = strPaper;
                        }
                    }
                    // A saved printer replaces the default printer only when it is not empty.
                    if (!string.IsNullOrEmpty(strPrinter))
                    {
                        this.pom.CurrentPrinter = strPrinter;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Escape cancels the same way as the close image.
        /// </summary>
        private void PrintOptionWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.BlnPrint = false;
                base.Close();
            }
        }

        /// <summary>
        /// Enter moves focus along DotMatrix or Laser, then PrinterList, then txtNoofCopy, then
        /// btnPrint; any other key or control is ignored.
        /// </summary>
        private void Validate_KeyDown(object sender, KeyEventArgs e)
        {
            string strControlName = (sender as Control).Name;
            if ((e.Key == Key.Return) || (e.Key == Key.Return))
            {
                string str;
                if (((str = strControlName) != null) && ((((str != "DotMatrix") && (str != "Laser")) && (str != "PrinterList")) && (str != "txtNoofCopy")))
                {
                    return;
                }
                if (strControlName == "DotMatrix")
                {
                    this.PrinterList.Focus();
                }
                else if (strControlName == "Laser")
                {
                    this.PrinterList.Focus();
                }
                else if (strControlName == "PrinterList")
                {
                    // The copies box is set to select its whole text before it takes focus.
                    this.txtNoofCopy.SelectAll = true;
                    this.txtNoofCopy.Focus();
                }
                else if (strControlName == "txtNoofCopy")
                {
                    this.btnPrint.Focus();
                }
                else
                {
                    return;
                }
            }
        }
    }
}
