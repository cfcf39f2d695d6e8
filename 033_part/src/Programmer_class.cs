/*
 * Holds fixed release version strings and writes plain-text log entries for errors and information
 * into files under Log/, with the paths mapped through the current HttpContext. Each write opens
 * the file, adds a timestamped entry and closes the file. Once a file passes the size limit
 * checked by logFileAppend, the next write replaces its content instead of appending.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Web.Services;
using System.Collections;
using Newtonsoft.Json;


public class About
{
    public About()
    {
    }
    public static readonly string Version = "5000.25";
    public static readonly string DatabaseVersion = "3002.25";
    public static readonly string ReleaseDate = "02-03-2023";
}

public static class Log
{
    /// <summary>
    /// Checks whether the log file may be appended to.
    /// </summary>
    /// <param name="logFile">The log file</param>
    /// <returns>False if the file is larger than 5 MB, otherwise true</returns>
    public static bool logFileAppend(string logFile)
    {
        try
        {
            System.IO.FileInfo logFileInfo = new System.IO.FileInfo(logFile);
            // Integer division truncates, so a 5.9 MB file gives 5 and is still appended to. The
            // value exceeds 5 only once the file reaches 6 MB.
            double getFileLengthInMBytes = logFileInfo.Length / 1024 / 1024;
            if (getFileLengthInMBytes > 5)
            {
                return false;
            }
            return true;
        }
        catch
        {

            // A missing file makes the Length read throw, so this returns true and the
            // StreamWriter then creates the file.
            return true;
        }
    }
    /// <summary>
    /// There is no try block: failures here, including a null HttpContext, reach the caller.
    /// </summary>
    public static void writeInformation(string info)
    {
        string logFile = "Log/InfoLog.txt";
        logFile = HttpContext.Current.Server.MapPath(logFile);
        bool append = logFileAppend(logFile);
        // With append false, the writer overwrites the file, which restarts the log.
        System.IO.StreamWriter sw = new System.IO.StreamWriter(logFile, append);
        sw.WriteLine("********** {0} **********", DateTime.Now);
        sw.Write("Information : ");
        sw.WriteLine(info);
        sw.Close();
    }
    /// <summary>
    /// Writes the inner exception's type, message, source and trace before the outer exception's.
    /// Any failure while logging is swallowed, so this method does not throw to its caller.
    /// </summary>
    public static void writeLog(Exception exc)
    {
        try
        {
            string logFile = "Log/ErrorLog.txt";
            logFile = HttpContext.Current.Server.MapPath(logFile);
            bool append = logFileAppend(logFile);
            System.IO.StreamWriter sw = new System.IO.StreamWriter(logFile, append);
            sw.WriteLine("********** {0} **********", DateTime.Now);

            if (exc.InnerException != null)
            {
                sw.Write("Inner Exception Type: ");
                sw.WriteLine(exc.InnerException.GetType().ToString());
                sw.Write("Inner Exception: ");
                sw.WriteLine(exc.InnerException.Message);
                sw.Write("Inner Source: ");
                sw.WriteLine(exc.InnerException.Source);
                if (exc.InnerException.StackTrace != null)
                {
                    sw.WriteLine("Inner Stack Trace: ");
                    sw.WriteLine(exc.InnerException.StackTrace);
                }
            }
            sw.Write("Exception Type: ");
            sw.WriteLine(exc.GetType().ToString());
            sw.WriteLine("Exception: " + exc.Message);

            if (exc.StackTrace != null)
            {
                sw.WriteLine("Stack Trace: ");
                sw.WriteLine(exc.StackTrace);
                sw.WriteLine();
            }
            sw.Close();
        }
        catch { }
    }
    /// <summary>
    /// Writes the same entry as writeLog(Exception), followed by an Information line when
    /// information is not blank.
    /// </summary>
    public static void writeLog(Exception exc, string information)
    {
        try
        {
            string logFile = "Log/ErrorLog.txt";
            logFile = HttpContext.Current.Server.MapPath(logFile);
            bool append = logFileAppend(logFile);
            System.IO.StreamWriter sw = new System.IO.StreamWriter(logFile, append);
            sw.WriteLine("********** {0} **********", DateTime.Now);


            if (exc.InnerException != null)
            {
                sw.Write("Inner Exception Type: ");
                sw.WriteLine(exc.InnerException.GetType().ToString());
                sw.Write("Inner Exception: ");
                sw.WriteLine(exc.InnerException.Message);
                sw.Write("Inner Source: ");
                sw.WriteLine(exc.InnerException.Source);
                if (exc.InnerException.StackTrace != null)
                {
                    sw.WriteLine("Inner Stack Trace: ");
                    sw.WriteLine(exc.InnerException.StackTrace);
                }
            }
            sw.Write("Exception Type: ");
            sw.WriteLine(exc.GetType().ToString());
            sw.WriteLine("Exception: " + exc.Message);
            if (exc.StackTrace != null)
            {
                sw.WriteLine("Stack Trace: ");
                sw.WriteLine(exc.StackTrace);
                sw.WriteLine();
            }
            if (information != null && information.Trim().Length > 0)
            {
                sw.WriteLine("Information : " + information);
                sw.WriteLine();
            }

            sw.Close();
        }
        catch { }
    }
}
