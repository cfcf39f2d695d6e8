/*
 * Runs the 7z.exe command-line tool as a hidden child process to create and extract zip archives,
 * blocking until it exits. zip deletes any existing archive and builds an add command with
 * optional recursion, a source path or wildcard, and the lowest compression level. It then
 * requires the archive to exist afterwards. unZip empties the extract folder, copies the archive
 * into it and runs the extract command there. It then deletes the copy and requires something to
 * remain. Both methods rethrow any failure as a plain Exception whose text carries the inner
 * message and stack trace.
 */
using System;
using System.Diagnostics;
using System.IO;


namespace Calleria.Tools.Common
{
    public static class sevenZip
    {

        /// <summary>
        /// zipFilePath is the folder holding 7z.exe, not the archive, and zipFileNameWithLocation
        /// is the archive to write. For example, sourcePath C:\data, extension *.txt and
        /// includeSubDirectory true build the arguments a -tzip "out.zip" -r  "C:\data\*.txt" -mx1.
        /// </summary>
        public static void zip(string zipFilePath, string zipFileNameWithLocation, string sourcePath, string sourceFileExtension,bool includeSubDirectory)
        {
            try
            {

                // 7z's add command adds to an archive that already exists. Deleting it first makes
                // each run start a fresh archive and makes the existence check after the run
                // meaningful.
                if (File.Exists(zipFileNameWithLocation))
                { File.Delete(zipFileNameWithLocation); }

                var exe = "\"" + zipFilePath + "\\7z.exe\"";
                var args = "a -tzip \"" + zipFileNameWithLocation + "\"";
                if (includeSubDirectory)
                {
                    args = args + " -r ";
                }
                // A blank or whitespace-only extension passes sourcePath alone. Any other value is
                // appended after a backslash, so it can be a wildcard pattern. A null extension
                // throws here and is rewrapped by the catch.
                args = args + " \"" + sourcePath + (sourceFileExtension.Trim().Equals("") ? "" : "\\" + sourceFileExtension) + "\" -mx1";
                var pro = new ProcessStartInfo();
                pro.FileName = exe;
                pro.Arguments = args;
                // UseShellExecute must be false for CreateNoWindow to take effect, so no console
                // window appears.
                pro.UseShellExecute = false;
                pro.CreateNoWindow = true;
                pro.WindowStyle = ProcessWindowStyle.Hidden;
                Process x = Process.Start(pro);
                // The exit code is never read, so success is judged only by the archive existing
                // afterwards.
                x.WaitForExit();
                x.Close();
                x.Dispose();

                if (!File.Exists(zipFileNameWithLocation))
                {
                    throw new Exception("Zip File Not Created");
                }
               
            }
            catch (Exception ex)
            {
                // Every failure, including the not-created check above, becomes a new Exception
                // with the inner message and stack trace in its text. The original exception is
                // not attached as InnerException.
                throw new Exception("Error ::" + ex.Message + Environment.NewLine + ex.StackTrace);
            }

        }

        /// <summary>
        /// Callers must pass a dedicated folder, because every file and subfolder already in
        /// extractLocation is deleted before extraction.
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

                    DirectoryInfo dir = new DirectoryInfo(extractLocation);

                    dir = new DirectoryInfo(extractLocation);
                    //delete all files in extract folder
                    foreach (System.IO.FileInfo file in dir.GetFiles())
                    { file.Delete(); }
                    //delete all folder in extract folder
                    foreach (System.IO.DirectoryInfo subDirectory in dir.GetDirectories()) { subDirectory.Delete(true); };
                    // A missing archive is reported only after the folder has already been
                    // emptied.
                    if (File.Exists(extractZipFileName))
                    {
                        FileInfo tempFile = new FileInfo(extractZipFileName);
                        // The archive is copied into the cleared folder, overwriting any file with
                        // the same name, and extracted from that copy. The copy is deleted once 7z
                        // exits.
                        File.Copy(extractZipFileName, extractLocation + "\\" + tempFile.Name, true);
                        var exe = "\"" + zipFilePath + "\\7z.exe\"";
                        var args = "x \"" + extractLocation + "\\" + tempFile.Name + "\"";
                        var pro = new ProcessStartInfo();
                        // The x command gets no output switch, so 7z extracts into its working
                        // directory, which is the extract folder, and keeps stored paths.
                        pro.WorkingDirectory = extractLocation;
                        pro.FileName = exe;
                        pro.Arguments = args;
                        pro.UseShellExecute = false;
                        pro.CreateNoWindow = true;
                        pro.WindowStyle = ProcessWindowStyle.Hidden;
                        Process x = Process.Start(pro);
                        x.WaitForExit();
                        File.Delete(extractLocation + "\\" + tempFile.Name);
                        dir = new DirectoryInfo(extractLocation);
                        // The folder was emptied and the copy deleted, so an empty folder here
                        // means 7z extracted nothing.
                        if (dir.GetFileSystemInfos().Length.Equals(0))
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
