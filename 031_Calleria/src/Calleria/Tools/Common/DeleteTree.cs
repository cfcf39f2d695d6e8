/*
 * Deletes the files of a directory tree from the bottom up, and keeps any file whose extension is
 * in a comma-separated skip list. All the work happens in the constructor. Errors never escape:
 * each exception message is appended to the caller's ProcessExceptionLog string through the ref
 * parameter. Each subdirectory is emptied by a recursive instance and then removed. A subdirectory
 * that still holds skipped files cannot be removed, and that failure is logged too.
 */
using System;
using System.IO;

namespace Calleria.Tools.Common
{
    public class DeleteTree
    {
        public DeleteTree(string path, string SkipFileExtensionInDelete, ref string ProcessExceptionLog)
        {
            // Entries are lower-cased but not trimmed, so a list written as "txt, log" holds "
            // log", which never matches an extension.
            string[] skip_file_ext = SkipFileExtensionInDelete.ToLower().Split(',');
            // If the log already has text, a newline is added here, and each later message adds
            // another one. Earlier output is therefore followed by a blank line before this call's
            // messages.
            ProcessExceptionLog = ProcessExceptionLog + (ProcessExceptionLog.Trim().Length > 0 ? Environment.NewLine : "");

            try
            {
                foreach (string file in Directory.GetFiles(path))
                {
                    try
                    {
                        bool deletefile = true;

                        // Split always returns at least one element, so this test is always true,
                        // even for an empty skip list.
                        if (skip_file_ext.Length > 0)
                        {
                            // The extension is the text after the last dot in the full path. A
                            // file without a dot inside a dotted folder yields folder text, for
                            // example "b\readme" for "C:\a.b\readme".
                            string[] split = file.Split('.');
                            string file_ext = "";
                            if (split.Length > 0) { file_ext = split[split.Length - 1].ToLower(); }

                            foreach (string sx in skip_file_ext)
                            {
                                if (sx.Equals(file_ext))
                                {
                                    deletefile = false;
                                    break;
                                }
                            }
                        }

                        if (deletefile)
                        {
                            File.Delete(file);
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure on one file is logged, and the loop goes on to the next file.
                        ProcessExceptionLog = ProcessExceptionLog + (ProcessExceptionLog.Trim().Length > 0 ? Environment.NewLine : "") + e.Message;
                    }
                }
            }
            catch (Exception e)
            {
                // Failures from GetFiles itself, such as a missing path, are logged here. The
                // subdirectory pass below still runs.
                ProcessExceptionLog = ProcessExceptionLog + (ProcessExceptionLog.Trim().Length > 0 ? Environment.NewLine : "") + e.Message;
            }

            try
            {
                foreach (string subdirs in Directory.GetDirectories(path))
                {
                    try
                    {
                        // The recursion shares the same log string through ref. The
                        // Directory.Delete that follows is not recursive, so it throws if anything
                        // was left behind, and the catch records that.
                        new DeleteTree(subdirs, SkipFileExtensionInDelete, ref ProcessExceptionLog);
                        Directory.Delete(subdirs);
                    }
                    catch (Exception e)
                    {
                        ProcessExceptionLog = ProcessExceptionLog + (ProcessExceptionLog.Trim().Length > 0 ? Environment.NewLine : "") + e.Message;
                    }
                }
            }
            catch (Exception e)
            {
                ProcessExceptionLog = ProcessExceptionLog + (ProcessExceptionLog.Trim().Length > 0 ? Environment.NewLine : "") + e.Message;
            }
        }
    }
}
