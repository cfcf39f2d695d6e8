/*
 * Wraps the external 7z.exe command-line tool, found in the folder given by zipFilePath, to create
 * or extract a zip archive. Each method builds a command line, starts 7z.exe with no window and
 * waits for it to exit. Success is judged by what appears on disk, not by the exit code. Any
 * failure, including the methods' own checks, is rethrown as a new Exception whose message starts
 * with "Error ::" and carries the inner message and stack trace.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Calleria.Tools.Common
{
    public static class sevenZip
    {
        /// <param name="zipFilePath">7z.exe Program Path</param>
        /// <param name="zipFileNameWithLocation">User Define Name Location+Name+.zip</param>
        /// <param name="sourcePath">Compress Directory</param>
        /// <param name="sourceFileExtension">Compress File Extension :: If We Need All File Then "" or *.* </param>
        /// <param name="includeSubDirectory">true/false</param>
        public static void zip(string zipFilePath, string zipFileNameWithLocation, string sourcePath, string sourceFileExtension, bool includeSubDirectory) {
            try
            {
                // An existing archive is removed first, because the "a" command would otherwise
                // add into the old archive instead of starting a new one.
                if (File.Exists(zipFileNameWithLocation)) {
                    File.Delete(zipFileNameWithLocation);
                }
                string application = "\"" + zipFilePath + @"\7z.exe" + "\"";
                string arguements = "a -tzip \"" + zipFileNameWithLocation + "\"";
                if (includeSubDirectory){
                    arguements += " -r ";
                }
                // Example: path "C:\App\Zip", archive "D:\out.zip", source "D:\logs", extension
                // "*.txt" and recursion on give "C:\App\Zip\7z.exe" a -tzip "D:\out.zip" -r
                // "D:\logs\*.txt" -mx1, where -mx1 selects the fastest compression level. A blank
                // extension passes the folder itself.
                arguements += " \"" + sourcePath + (sourceFileExtension.Trim().Equals("") ? "" : @"\" + sourceFileExtension) + "\" -mx1";
                ProcessStartInfo processInfo;
                Process process;

                processInfo = new ProcessStartInfo();
                processInfo.FileName = application;
                processInfo.Arguments = arguements;
                processInfo.UseShellExecute = false;
                processInfo.CreateNoWindow = true;
                processInfo.WindowStyle = ProcessWindowStyle.Hidden;
                process = Process.Start(processInfo);
                // WaitForExit blocks until 7z.exe ends, so the archive is complete before the
                // existence check below.
                process.WaitForExit();
                process.Close();
                process.Dispose();
                if (!File.Exists(zipFileNameWithLocation)) {
                    throw new Exception("Zip File Not Created");
                }
            }catch (Exception ex) {
                throw new Exception("Error ::" + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }
        /// <param name="zipFilePath">7z.exe Programe Path</param>
        /// <param name="extractZipFileName">Full Path</param>
        /// <param name="extractLocation">Full Path</param>
        public static void unZip(string zipFilePath, string extractZipFileName,string extractLocation) {
            try
            {
               

                // The extract folder is created if missing and then emptied of all files and
                // subfolders, so only freshly extracted content can pass the check after
                // extraction.
                if (!Directory.Exists(extractLocation))
                {
                    Directory.CreateDirectory(extractLocation);
                }

                if (Directory.Exists(extractLocation))
                {
                    DirectoryInfo d = new DirectoryInfo(extractLocation);
                    d = new DirectoryInfo(extractLocation);
                    foreach (FileInfo fi in d.GetFiles())
                    {
                        fi.Delete();
                    }

                    foreach (DirectoryInfo di in d.GetDirectories())
                    {
                        di.Delete(true);
                    }



                    // This check runs after the folder is emptied, so an archive kept inside
                    // extractLocation is deleted before it can be found.
                    if (File.Exists(extractZipFileName))
                    {
                        FileInfo f = new FileInfo(extractZipFileName);
                        // The archive is copied into the extract folder and extracted with that
                        // folder as the working directory, because "x" writes into the current
                        // directory. The copy is deleted after extraction.
                        File.Copy(extractZipFileName, extractLocation + "\\" + f.Name, true);

                        string application = "\"" + zipFilePath + "\\7z.exe" + "\"";
                        string arguements = "x \"" + extractLocation + "\\" + f.Name + "\"";
                        ProcessStartInfo processInfo;
                        Process process;

                        processInfo = new ProcessStartInfo();
                        processInfo.WorkingDirectory = extractLocation;
                        processInfo.FileName = application;
                        processInfo.Arguments = arguements;
                        processInfo.UseShellExecute = false;
                        processInfo.CreateNoWindow = true;
                        processInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        process = Process.Start(processInfo);
                        process.WaitForExit();
                        File.Delete(extractLocation + "\\" + f.Name);
                        d = new DirectoryInfo(extractLocation);
                        // Top level files and folders are counted, so an empty result is
                        // reported as failed.
                        if (d.GetFileSystemInfos().Length.Equals(0))
                        {
                            throw new Exception("Extract Files Not Found in " + extractLocation);
                        }
                    }
                    else {
                        throw new Exception("Zip File Not Found in " + extractZipFileName);
                    }
                }
                else {
                    throw new Exception("Extact Location Folder Not Created");
                }


            }
            catch (Exception ex)
            {
                // Exceptions thrown inside the try, including the three thrown above, pass through
                // here and are wrapped once more.
                throw new Exception("Error ::" + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }
    }
}
