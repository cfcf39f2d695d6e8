using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Controls;
using GarreDor.Common;

namespace ReportControl
{
    /// <summary>
    /// The print choices of PrintOptionWindow (one shared instance): the report to print, printer
    /// type (L laser, D dot matrix), printer and paper; Print sends the report through PrintUtil.
    /// </summary>
    public class PrintOptionModel : INotifyPropertyChanged
    {
        static PrintOptionModel instance;

        public static PrintOptionModel Instance()
        {
            if (instance == null)
            {
                instance = new PrintOptionModel();
            }
            return instance;
        }

        PrintOptionModel()
        {
            printerType = string.IsNullOrEmpty(GlobalVariables.LastPrintertype) ? "L" : GlobalVariables.LastPrintertype;
            CurrentPaper = GlobalVariables.LastPrintPaper;
            CurrentPrinter = GlobalVariables.LastPrinter;
        }

        public DataTable Properties { get; set; }
        public DataGrid ReportGrid { get; set; }
        public string ReportTitle { get; set; }
        public DataTable SummaryData { get; set; }
        public string SubTitle { get; set; }
        public string SubTitle1 { get; set; }
        public int ReportId { get; set; }
        public string StrFooter { get; set; }
        public bool UseColumnIndex { get; set; }
        public List<DataGrid> FooterData { get; set; }
        public List<string> Footertile { get; set; }
        public string paperFootertile { get; set; }

        string printerType;
        public string PrinterType
        {
            get { return printerType; }
            set
            {
                printerType = value;
                Notify("PrinterType");
                Notify("Papers");
            }
        }

        string currentPaper;
        public string CurrentPaper
        {
            get { return currentPaper; }
            set { currentPaper = value; Notify("CurrentPaper"); }
        }

        string currentPrinter;
        public string CurrentPrinter
        {
            get { return currentPrinter; }
            set { currentPrinter = value; Notify("CurrentPrinter"); }
        }

        /// <summary>Paper sizes of the printer type: columns (80/136) for dot matrix, sheet names for laser.</summary>
        public List<string> Papers
        {
            get { return "D".Equals(PrinterType) ? new List<string> { "80", "136" } : new List<string> { "A4", "A3", "A5", "Letter", "Legal" }; }
        }

        public List<string> Printers
        {
            get { return PrinterSettings.InstalledPrinters.Cast<string>().ToList(); }
        }

        public string GetDefaultPrinterName()
        {
            return new PrinterSettings().PrinterName;
        }

        /// <summary>Prints (or previews) the report; false when printing failed.</summary>
        public bool Print(bool isPrintPreview, bool blnWIN)
        {
            try
            {
                PrintUtil printUtil = new PrintUtil();
                if ("D".Equals(PrinterType) && !blnWIN)
                {
                    printUtil.PrintReports(Properties, ReportGrid, ReportTitle, SummaryData, SubTitle, ReportId, "D", FooterData, UseColumnIndex, 0, 0, StrFooter, Footertile, CurrentPaper, CurrentPrinter, paperFootertile, SubTitle1);
                }
                else
                {
                    printUtil.LaserPrint(ReportGrid, Properties, ReportTitle, SubTitle, SummaryData, CurrentPrinter, isPrintPreview, true, 0, 0, 1, UseColumnIndex, StrFooter, FooterData, blnWIN ? "WIN" : "L", "", 1, Footertile, CurrentPaper, SubTitle1);
                }
                return true;
            }
            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog(ex);
                AppMessages.DisplayAlertMessage(ex.Message);
                return false;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void Notify(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
