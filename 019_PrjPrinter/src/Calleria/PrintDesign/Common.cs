/*
 * Collects small printing helpers: millimetre and pixel conversions built on one fixed ratio, a
 * list of installed printer names, and preset paper size strings. It also holds a PrinterInfo
 * record filled from a WMI Win32_Printer query. The static members keep no state between calls,
 * and a PrinterInfo holds only what its constructor copied from the query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Printing;

namespace Calleria.PrintDesign
{
    public static class PrintCommon
    {
        public static readonly string PrintFormName = "vstcustomform";
        /// <summary>
        /// Millimetres per pixel. getMMValue, getMMValueRound and getPixelValue all use this value,
        /// so changing it rescales every conversion in both directions.
        /// </summary>
        public static readonly double PerPixelmmValue = 0.264583333;
        /// <summary>
        /// Millimetres per inch.
        /// </summary>
        public static readonly float PerInchmmValue = 25.4F;

        /// <summary>
        /// Get Millimeter value
        /// </summary>
        /// <param name="pixelValue">Pixel Value</param>
        /// <returns>Millimeter Value</returns>
        public static double getMMValue(int pixelValue)
        {
            // Example: 100 pixels gives 26.4583333 mm, unrounded.
            return pixelValue * PerPixelmmValue;
        }

        /// <summary>
        /// Get Millimeter Value
        /// </summary>
        /// <param name="pixelValue">Pixel Value</param>
        /// <returns>Millimeter Value</returns>
        public static double getMMValueRound(int pixelValue)
        {
            // Rounds to three decimals using Math.Round's default round-half-to-even rule; for
            // example, 100 pixels gives 26.458.
            return Math.Round(pixelValue * PerPixelmmValue,3);
        }

        /// <summary>
        /// Get Pixel Value
        /// </summary>
        /// <param name="mmValue">Millimeter Value</param>
        /// <returns>Pixel Value</returns>
        public static int getPixelValue(double mmValue)
        {
            // Divides instead of multiplying, and Convert.ToInt32 rounds to the nearest integer,
            // with halves going to even. Example: 26.458 / 0.264583333 is about 99.998, which
            // gives 100, so the value from getMMValueRound(100) converts back to 100.
            return Convert.ToInt32(mmValue / PerPixelmmValue);
        }

        /// <summary>
        /// Get Installed Printer
        /// </summary>
        /// <returns>List of string</returns>
        public static List<string> getInstallPrinter()
        {
            // Names come in the order PrinterSettings.InstalledPrinters yields them. With no
            // printers installed the list is empty.
            List<string> printers = new List<string>();
            foreach (String printer in PrinterSettings.InstalledPrinters)
            {
                printers.Add(printer);
            }
            return printers;
        }
    }


    /// <summary>
    /// Fields start as empty strings or false and keep those values for any property the query does
    /// not return.
    /// </summary>
    public class PrinterInfo
    {
        /// <summary>
        /// Printer Name with Server Name
        /// </summary>
        public string Caption = "";

        /// <summary>
        ///  Device Id
        /// </summary>
        public string DeviceID = "";

        /// <summary>
        /// Printer is used as the default printer.
        /// </summary>
        public bool Default;

        /// <summary>
        /// Win32 driver name for the printer.
        /// </summary>
        public string DriverName = "";

        /// <summary>
        /// Printer is Direct Print.
        /// </summary>
        public bool Direct;

        /// <summary>
        /// Printer is Local.
        /// </summary>
        public bool Local;

        /// <summary>
        /// Printer Location.
        /// </summary>
        public string Location = "";

        /// <summary>
        /// Printer Name.
        /// </summary>
        public string Name = "";

        /// <summary>
        /// Port Name.
        /// </summary>
        public string PortName = "";

        /// <summary>
        /// Server Name.
        /// </summary>
        public string ServerName = "";

        /// <summary>
        /// Printer is Shared.
        /// </summary>
        public bool Shared;

        /// <summary>
        /// Printer Share Name  if Printer is shared.
        /// </summary>
        public string ShareName = "";

        /// <summary>
        /// Printer is Spool Enable.
        /// </summary>
        public bool SpoolEnabled;

        /// <summary>
        /// Printer is Work Offline.
        /// </summary>
        public bool WorkOffline;

        /// <summary>
        /// Printer Information
        /// </summary>
        /// <param name="printerName">Printer Name</param>
        public PrinterInfo(string printerName)
        {
            // Backslashes and single quotes are escaped so the name fits inside the quoted WQL
            // literal. A null name becomes empty, and the pattern '%' then matches every printer.
            string escapedName = (printerName ?? "").Replace("\\", "\\\\").Replace("'", "\\'");
            // LIKE '%name' matches any printer whose Name ends with the given text, not only an
            // exact match.
            string printerQuery = string.Format("SELECT * from Win32_Printer WHERE Name LIKE '%{0}'", escapedName);
            using (var searcher = new System.Management.ManagementObjectSearcher(printerQuery))
            {
                using (var printers = searcher.Get())
                {
                    try
                    {
                        string val;
                        // When several printers match, each one overwrites the fields in turn, so
                        // the values come from the last one enumerated.
                        foreach (var printer in printers)
                        {
                            foreach (System.Management.PropertyData pd in printer.Properties)
                            {
                                // A null property value becomes "". Each boolean property maps ""
                                // to false before Convert.ToBoolean, which parses "True" or
                                // "False" case-insensitively.
                                val = pd.Value == null ? "" : pd.Value.ToString();
                                if (pd.Name.Equals("Caption")) { Caption = val; }
                                if (pd.Name.Equals("Default")) { Default = Convert.ToBoolean(val.Equals("") ? "false" : val); }
                                if (pd.Name.Equals("DeviceID")) { DeviceID = val; }
                                if (pd.Name.Equals("Direct")) { Direct = Convert.ToBoolean(val.Equals("") ? "false" : val); }
                                if (pd.Name.Equals("DriverName")) { DriverName = val; }
                                if (pd.Name.Equals("Local")) { Local = Convert.ToBoolean(val.Equals("") ? "false" : val); }
                                if (pd.Name.Equals("Location")) { Location = val; }
                                if (pd.Name.Equals("Name")) { Name = val; }
                                if (pd.Name.Equals("PortName")) { PortName = val; }
                                if (pd.Name.Equals("ServerName")) { ServerName = val; }
                                if (pd.Name.Equals("Shared")) { Shared = Convert.ToBoolean(val.Equals("") ? "false" : val); }
                                if (pd.Name.Equals("ShareName")) { ShareName = val; }
                                if (pd.Name.Equals("SpoolEnabled")) { SpoolEnabled = Convert.ToBoolean(val.Equals("") ? "false" : val); }
                                if (pd.Name.Equals("WorkOffline")) { WorkOffline = Convert.ToBoolean(val.Equals("") ? "false" : val); }
                            }
                        }
                    }
                    catch (System.Management.ManagementException ex)
                    {
                        // A ManagementException raised while reading results is written to the
                        // console and not rethrown. The fields keep whatever was copied before it.
                        Console.WriteLine(ex.Message);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Preset size strings of the form "width x height", each list beginning with an empty entry.
    /// </summary>
    public static class defaultPaperSize
    {
        public static List<string> Sticker()
        {
            // Entries are text, not parsed numbers, so "2 x 1" and "2.000 x 1.000" are separate
            // items.
            return new List<string> { "", "0.5 x 0.5", "0.625 x 0.5", "0.9375 x 0.5", "1 x 0.25", "1 x 0.25", "1 x 0.625", "1 x 0.625", "1.125 x 0.5", "1.25 x 0.75", "1.25 x 1.25", "1.25 x 1.625", "1.25 x 3", "1.25 x 3.25", "1.333 x 0.625", "1.5 x 1", "1.5 x 1.5", "1.5 x 3.5", "1.75 x 0.5", "1.75 x 0.5", "1.75 x 0.666", "1.75 x 0.75", "1.75 x 1.25", "1.9 x 1.9", "1.9375 x .75", "2 x 1", "2 x 1", "2 x 1.5", "2 x 1.5", "2 x 2", "2 x 2.625", "2.000 x 1.000", "2.25 x 0.75", "2.25 x 1.25", "2.2755 x 2.5510", "2.3125 x 0.625", "2.3125 x 1.4375", "2.5 x 1", "2.5 x 1.175", "2.5 x 1.375", "2.5 x 2.25", "2.600 x 2", "2.625 x 0.75", "2.625 x 1", "2.625 x 1", "2.625 x 2.625", "2.688 x 2", "2.75 x 2.75", "2.833 x 1.5" };
        }

        public static List<string> Normal()
        {
            return new List<string> { "", "3 x 3", "4 x 3", "9 x 3", "3 x 4", "4 x 4", "9 x 4", "3 x 6", "4 x 6", "9 x 6", "3 x 9", "4 x 9", "9 x 9", "3 x 12", "4 x 12", "9 x 12" };            
        }

        public static List<string> Roll()
        {
            // The second dimension here is the letter n, not a number.
            return new List<string> { "", "2 x n", "3 x n", "3.5 x n", "4 x n" };
        }
    }
}
