/*
 * Empties a directory tree: it deletes each file whose extension is not on a comma-separated skip
 * list, recurses into each subdirectory and then removes it. The starting folder itself stays in
 * place. The work runs in the constructor, so creating the object is the call. Failures do not
 * stop the walk; each exception message is appended to ProcessExceptionLog, which the caller must
 * pass non-null.
 */
using System;
using System.IO;

namespace Calleria.Tools.Common
{
    public class DeleteTree
    {
        public DeleteTree(string path, string SkipFileExtensionInDelete,ref string ProcessExceptionLog)
        {
            // Extensions are compared lower-case and without the dot, as in "log,bak". An empty
            // list still yields one empty entry.
            string[] skipFileExtenstion = SkipFileExtensionInDelete.ToLower().Split(',');


            ProcessExceptionLog = ProcessExceptionLog + ((ProcessExceptionLog.Trim().Length > 0) ? Environment.NewLine : "");
            try
            {
                string[] files = Directory.GetFiles(path);
                foreach (string file in files)
                {
                    try
                    {
                        bool isDelete = true;
                        if (skipFileExtenstion.Length > 0)
                        {
                            // The extension is whatever follows the last dot of the full path. A
                            // file name without a dot therefore yields a path tail that matches no
                            // listed extension.
                            string[] fileExtension = file.Split('.');
                            string filename = "";
                            if (fileExtension.Length > 0)
                            {
                                filename = fileExtension[fileExtension.Length - 1].ToLower();
                            }
                            foreach (string item in skipFileExtenstion)
                            {
                                if (item.Equals(filename))
                                {
                                    isDelete = false;
                                    break;
                                }
                            }
                        }

                        if (isDelete)
                        {
                            File.Delete(file);
                        }
                    }
                    catch (Exception ex)
                    {
                        ProcessExceptionLog = ProcessExceptionLog + ((ProcessExceptionLog.Trim().Length > 0) ? Environment.NewLine : "") + ex.Message;
                    }
                }
            }
            catch (Exception ex)
            {
                ProcessExceptionLog = ProcessExceptionLog + ((ProcessExceptionLog.Trim().Length > 0) ? Environment.NewLine : "") + ex.Message;
            }

            try
            {
                string[] subdirs = Directory.GetDirectories(path);
                foreach (string subdir in subdirs)
                {
                    try
                    {
                        new DeleteTree(subdir, SkipFileExtensionInDelete,ref ProcessExceptionLog);


                        // Directory.Delete is not recursive here, so a subfolder still holding
                        // skipped files fails, and only its message is logged.
                        Directory.Delete(subdir);
                    }
                    catch (Exception ex)
                    {
                        ProcessExceptionLog = ProcessExceptionLog + ((ProcessExceptionLog.Trim().Length > 0) ? Environment.NewLine : "") + ex.Message;
                    }
                }
            }
            catch (Exception ex)
            {
                ProcessExceptionLog = ProcessExceptionLog + ((ProcessExceptionLog.Trim().Length > 0) ? Environment.NewLine : "") + ex.Message;
            }
        }
    }
}
