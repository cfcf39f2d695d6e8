/*
 * Runs the 7-Zip command-line program 7z.exe, found in the folder given as zipFilePath, to create
 * a ZIP archive or to extract an archive. Both methods run it hidden and wait for it to exit. They
 * judge success only by what is on disk afterward, never by the exit code. Every exception,
 * including their own checks, is rethrown as a new exception holding "Error ::", the message and
 * the stack trace.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Calleria.Tools.Common
{
    public static class sevenZip
    {
        public static void zip(string zipFilePath, string zipFileNameWithLocation, string sourcePath, string sourceFileExtension, bool includeSubDirectory)
        {
            try
            {
                // Any older archive is removed first, so the existence check after 7-Zip exits
                // proves that a new archive was written.
                if (File.Exists(zipFileNameWithLocation))
                {
                    File.Delete(zipFileNameWithLocation);
                }
                // Quoting the path keeps a folder name that contains spaces intact on Windows.
                string FileName = "\"" + zipFilePath + @"\7z.exe" + "\"";
                // Mono starts the program by the path as given (no quotes, '/' separators)
                if (Path.DirectorySeparatorChar == '/') { FileName = FileName.Trim('"').Replace('\\', '/'); }
                // For example, target out.zip, source src, extension *.txt and subdirectories on
                // give: a -tzip "out.zip" -r "src\*.txt" -mx1. Here -r recurses and -mx1 picks the
                // fastest compression level. An empty or blank extension passes the whole source
                // path instead.
                string Arguments = "a -tzip \"" + zipFileNameWithLocation + "\"";
                if (includeSubDirectory)
                {
                    Arguments += " -r ";
                }
                Arguments += " \"" + sourcePath + ((sourceFileExtension.Trim().Equals("")) ? "" : @"\" + sourceFileExtension) + "\"" + " -mx1";
                ProcessStartInfo processStartInfo = new ProcessStartInfo();
                processStartInfo.FileName = FileName;
                processStartInfo.Arguments = Arguments;
                processStartInfo.UseShellExecute = false;
                processStartInfo.CreateNoWindow = true;
                processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                Process sevenZipProcess = Process.Start(processStartInfo);
                sevenZipProcess.WaitForExit();
                sevenZipProcess.Close();
                sevenZipProcess.Dispose();
                if (!File.Exists(zipFileNameWithLocation))
                {
                    throw new Exception("Zip File Not Created");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error ::" + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Every file and subfolder already in extractLocation is deleted before extraction, so
        /// callers must pass a folder used only for this output.
        /// </summary>
        public static void unZip(string zipFilePath, string extractZipFileName, string extractLocation)
        {
            try
            {
                if (!Directory.Exists(extractLocation))
                {
                    Directory.CreateDirectory(extractLocation);
                }
                if (Directory.Exists(extractLocation))
                {
                    DirectoryInfo di = new DirectoryInfo(extractLocation);
                    di = new DirectoryInfo(extractLocation);

                    foreach (FileInfo file in di.GetFiles())
                    {
                        file.Delete();
                    }
                    foreach (DirectoryInfo subDirectory in di.GetDirectories())
                    {
                        subDirectory.Delete(true);
                    }

                    if (File.Exists(extractZipFileName))
                    {
                        FileInfo fi = new FileInfo(extractZipFileName);
                        // The archive is copied into extractLocation and extracted there, with the
                        // working directory set to that folder because 7-Zip's x command writes
                        // relative to it. The copy is deleted once 7-Zip exits.
                        File.Copy(extractZipFileName, extractLocation + "\\" + fi.Name, true);
                        string FileName = "\"" + zipFilePath + @"\7z.exe" + "\"";
                        // Mono starts the program by the path as given (no quotes, '/' separators)
                        if (Path.DirectorySeparatorChar == '/') { FileName = FileName.Trim('"').Replace('\\', '/'); }
                        string Arguments = "x \"" + extractLocation + "\\" + fi.Name + "\"";
                        ProcessStartInfo processStartInfo = new ProcessStartInfo();
                        processStartInfo.WorkingDirectory = extractLocation;
                        processStartInfo.FileName = FileName;
                        processStartInfo.Arguments = Arguments;
                        processStartInfo.UseShellExecute = false;
                        processStartInfo.CreateNoWindow = true;
                        processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        Process sevenZipProcess = Process.Start(processStartInfo);
                        sevenZipProcess.WaitForExit();
                        File.Delete(extractLocation + "\\" + fi.Name);
                        di = new DirectoryInfo(extractLocation);
                        // Extraction counts as successful as long as extractLocation is not empty
                        // after the copied archive is removed; which files came out is not
                        // checked.
                        if (di.GetFileSystemInfos().Length.Equals(0))
                        {
                            throw new Exception("Extract Files Not Found in " + extractLocation);
                        }
                    }
                    else
                    {
                        throw new Exception("Zip File Not Found in " + extractZipFileName);
                    }
                }
                else
                {
                    throw new Exception("Extact Location Folder Not Created");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error ::" + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }
    }
}
