/*
 * Writes text and exception entries to files in a Log folder of the web application, swallowing
 * every error inside each writer. writeInformation and writeLog resolve the folder through the
 * current request. The Service variants use HostingEnvironment.MapPath from the application root,
 * so they work without a request. Each writer first asks logFileAppend whether to append, so a
 * file that has passed the size limit starts over empty.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;

public static class WebLog
{

    /// <summary>
    /// Returns false, meaning overwrite, only when the file is over the limit. A missing file makes
    /// FileInfo.Length throw, which returns true.
    /// </summary>
    public static bool logFileAppend(string logFile)
    {
        try
        {
            FileInfo fi = new FileInfo(logFile);
            // Integer division runs before the Double conversion and gives whole megabytes.
            // 6,291,456 bytes gives 6, which passes the check, while a file of 5.9 MB gives 5 and
            // keeps appending.
            Double fSizeInKB = fi.Length / 1024 / 1024;
            if (fSizeInKB > 5)
            {
                try
                {
                    // A backup goes to CopyOfLog only when that folder does not exist yet, so only
                    // the first rollover in each folder is copied. Copy errors are ignored.
                    string copydirectory = fi.DirectoryName + "\\CopyOfLog";
                    if (!Directory.Exists(copydirectory))
                    {
                        Directory.CreateDirectory(copydirectory);
                        fi.CopyTo(copydirectory + "\\" + fi.Name, true);
                    }
                }
                catch (Exception)
                {

                }
                return false;
            }
            return true;
        }
        catch
        {
            return true;
        }
    }

    public static void writeInformation(string info, Boolean end, object fileNamePrefix = null)
    {
        try
        {
            // A null or blank prefix adds nothing, and any other prefix gets an underscore, so
            // "Sync" gives Log/Sync_InfoLog.txt.
            fileNamePrefix = fileNamePrefix == null ? "" : fileNamePrefix.ToString();
            fileNamePrefix = fileNamePrefix.ToString().Trim().Equals("") ? "" : fileNamePrefix.ToString() + "_";
            string filepath = "Log/" + fileNamePrefix + "InfoLog.txt";
            // Server.MapPath resolves this relative path against the current request's folder.
            // With no request, HttpContext.Current is null and the entry is lost, as it also is
            // when the Log folder is missing.
            filepath = HttpContext.Current.Server.MapPath(filepath);
            bool flgAppend = logFileAppend(filepath);
            StreamWriter sw = new StreamWriter(filepath, flgAppend);
            // Each entry is one line marked Start or End, followed by the local time.
            sw.WriteLine((end ? "End " : "Start ") + DateTime.Now + " : " + info);
            sw.Close();
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Writes a starred timestamp header, then one level of inner exception, then the outer
    /// exception and any non-blank extra information. A null exc throws inside the try and is
    /// swallowed.
    /// </summary>
    public static void writeLog(Exception exc, object fileNamePrefix = null, object ortherInformation = null)
    {
        try
        {
            fileNamePrefix = fileNamePrefix == null ? "" : fileNamePrefix.ToString();
            fileNamePrefix = fileNamePrefix.ToString().Trim().Equals("") ? "" : fileNamePrefix.ToString() + "_";
            string filepath = "Log/" + fileNamePrefix.ToString() + "ErrorLog.txt";
            filepath = HttpContext.Current.Server.MapPath(filepath);
            bool flgAppend = logFileAppend(filepath);
            StreamWriter sw = new StreamWriter(filepath, flgAppend);
             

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
            ortherInformation = ortherInformation == null ? "" : ortherInformation;
            if (ortherInformation.ToString().Trim().Length > 0)
            {
                sw.WriteLine("Other Information : " + ortherInformation);
                sw.WriteLine();
            }
            sw.Close();
        }
        catch (Exception)
        {
        }

    }

    public static void writeServiceInformation(string info, Boolean end, object fileNamePrefix = null)
    {
        try
        {
            fileNamePrefix = fileNamePrefix == null ? "" : fileNamePrefix.ToString();
            fileNamePrefix = fileNamePrefix.ToString().Trim().Equals("") ? "" : fileNamePrefix.ToString() + "_";
            // The leading slash makes HostingEnvironment.MapPath resolve from the application root
            // without needing HttpContext.
            string filepath = "/Log/" + fileNamePrefix + "ServiceInformationLog.txt";
            filepath = HostingEnvironment.MapPath(filepath);
            bool flgAppend = logFileAppend(filepath);
            StreamWriter sw = new StreamWriter(filepath, flgAppend);
            sw.WriteLine((end ? "End " : "Start ") + DateTime.Now + " : " + info);
            sw.Close();
        }
        catch (Exception)
        {

        }

    }
    /// <summary>
    /// Uses the same layout as writeLog, without the extra-information section.
    /// </summary>
    public static void writeServiceLog(Exception exc, object fileNamePrefix = null)
    {
        try
        {
            fileNamePrefix = fileNamePrefix == null ? "" : fileNamePrefix.ToString();
            fileNamePrefix = fileNamePrefix.ToString().Trim().Equals("") ? "" : fileNamePrefix.ToString() + "_";
            string filepath = "/Log/" + fileNamePrefix + "ServiceErrorLog.txt";
            filepath = HostingEnvironment.MapPath(filepath);
            bool flgAppend = logFileAppend(filepath);
            StreamWriter sw = new StreamWriter(filepath, flgAppend);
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
        catch (Exception)
        {

        }

    }

}
