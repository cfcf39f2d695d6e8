/*
 * Starts an external printer program from the installation's Bin folder on a background worker, so
 * the caller does not block while it runs. The constructor hands the argument object to the
 * worker. DoWork turns that object into one command line through QuoteArgument and waits for the
 * process to exit. The completion handler then disposes the worker. Failures in each step are
 * written to the silent error log instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Calleria.Tools.Common;
using System.ComponentModel;
using System.Text.RegularExpressions;

public class ProfilePrint
{
    private BackgroundWorker bgw_print = new BackgroundWorker();
    public ProfilePrint(object PrintArguments)
    {
        try
        {
            bgw_print.DoWork += new DoWorkEventHandler(bgw_print_DoWork);
            bgw_print.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_print_RunWorkerCompleted);
            bgw_print.RunWorkerAsync(PrintArguments);
        }
        catch (Exception ex)
        {
            new Log().WriteErrorLog(Log.LogFileName.Silent_Error_Log, ex.Message);
        }
        finally
        {
        }

    }
    private void bgw_print_DoWork(object sender, DoWorkEventArgs e)
    {
        try
        {
            string FileName = GarreDor.Common.GlobalVariables.PrimaryInstallationPath + "\\Bin\\" + "\\PrjPrinter.exe";
            // Mono runs the program by the path as given: through '\' its folder, with the dlls beside it, is not found
            if (System.IO.Path.DirectorySeparatorChar == '/') { FileName = FileName.Replace('\\', '/'); }

            dynamic arg = e.Argument;
            // A non-list argument throws InvalidCastException here, which ends in the log.
            List<string> l = (List<string>)arg;

            string Arguments = string.Empty;
            foreach (string s in l)
            {
                // Joins the items with single spaces; an item that contains a space is quoted so it
                // reaches the program as one argument.
                Arguments = Arguments + (Arguments.Trim().Length > 0 ? " " : "") + QuoteArgument(s);
            }

            ProcessStartInfo startInfo = new ProcessStartInfo();
            // Shell execute is required for the "runas" verb below, which asks for elevation
            // everywhere except on XP.
            startInfo.UseShellExecute = true;
            startInfo.WorkingDirectory = GarreDor.Common.GlobalVariables.PrimaryInstallationPath + "\\Bin";
            startInfo.FileName = FileName;
            if (!osInfo.isXPSystem())
            {
                startInfo.Verb = "runas";
            }
            startInfo.Arguments = Arguments;
            startInfo.ErrorDialog = false;
            startInfo.CreateNoWindow = false;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            {
                Process pdfReader = Process.Start(startInfo);
                // Blocks only the worker thread, and keeps it busy until the printer program
                // exits.
                pdfReader.WaitForExit();
            }
        }
        catch (Exception ex)
        {
            new Log().WriteErrorLog(Log.LogFileName.Silent_Error_Log, ex.Message);
        }
        finally
        {
        }

    }

    private static string QuoteArgument(string s)
    {
        // Null, whitespace-free, or already quoted values pass through unchanged; a null item then
        // adds nothing to the joined line.
        if (s == null || (s.IndexOf(' ') < 0 && s.IndexOf('\t') < 0)
            || (s.Length > 1 && s.StartsWith("\"") && s.EndsWith("\"")))
            return s;
        // Doubles any backslashes before a quote and escapes the quote: a b"c becomes "a b\"c".
        string q = Regex.Replace(s, @"(\\*)""", @"$1$1\""");
        // Doubles trailing backslashes so the closing quote is not escaped: C:\My Dir\ becomes
        // "C:\My Dir\\".
        q = Regex.Replace(q, @"(\\+)$", @"$1$1");
        return "\"" + q + "\"";
    }

    private void bgw_print_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        try
        {
            // Runs after DoWork finishes, even when the work failed.
            bgw_print.Dispose();
            bgw_print = null;
        }
        catch (Exception ex)
        {
            new Log().WriteErrorLog(Log.LogFileName.Silent_Error_Log, ex.Message);
        }
        finally
        {
        }

    }

}
