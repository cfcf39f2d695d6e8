/*
 * Appends plain-text log entries to files under the log folder of the path returned by
 * pv_common.getInstallPath(), in its DataSync, HQOutletDataSync and 3rdPartyLog subfolders, and to
 * one fallback file beside the running application. Most public writers build a file path through
 * the private directory getters, which create any missing folder on every call. They then call
 * pv_common.logFileSizeCheck on that path, open a StreamWriter in append mode, write a block that
 * is usually bounded by asterisk separator lines, and close it. A failure inside a writer is
 * caught, and its stack trace goes to WriteLoglocal, which swallows every exception, so no writer
 * throws to its caller. Apart from the pv_common instance, nothing is kept between calls: each
 * entry reopens its file, Write3rdPartyPostData overwrites a whole file, and
 * InsertToAlertRequestPendingData writes a database row instead of a file.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;


namespace Calleria.Tools.Common
{
    /// <summary>
    /// Holds no state of its own besides pv_common, so callers can create an instance wherever they
    /// need one. Every method works out its own path and opens and closes its file within the call.
    /// </summary>
    public class Log
    {
        /// <summary>
        /// Selects the target file for the enum-based WriteErrorLog and WriteInformationLog
        /// overloads. Each of those methods maps values to names with its own if-chain, so a new
        /// value here writes nothing until a branch is added there. Today PrescriptionUpload and
        /// BillStatus have no branch in either method, and WriteInformationLog handles only six
        /// values.
        /// </summary>
        public enum LogFileName
        {
            BiznsNowDataSync,
            OnlineOrderDashboard,
            LicenseData,
            ServerIISBGTimer,
            GetApplicationName,
            ApplicationLogInOutAlert,
            /// <summary>
            /// WriteErrorLog maps this value to TenderModuleLog, and it then appends Log.txt, so
            /// the file on disk is TenderModuleLogLog.txt.
            /// </summary>
            TenderModule,
            StockTaking,
            AppExitBackup,
            ItemPicking,
            ShortcutEXE,
            ShortcutEXEPrint,
            PrescriptionUpload,
            BillStatus,
            ProductDownload,
            LicenseCheckAndValidate,
            LicenseInfoCheck,
            /// <summary>
            /// WriteErrorLog stores only the prefix Silent_Error_ for this value and appends
            /// Log.txt, so the file is Silent_Error_Log.txt.
            /// </summary>
            Silent_Error_Log,
        }

        /// <summary>
        /// Passed to WriteDeviceProcessLog. WeighingScale is 1, and Error, which has no explicit
        /// value, follows it as 2.
        /// </summary>
        public enum deviceProcessType
        {
            WeighingScale = 1,
            Error
        }

        /// <summary>
        /// Supplies the install path used by the directory getters and the logFileSizeCheck call
        /// that each writer makes before it opens its file. Each Log object creates its own
        /// instance.
        /// </summary>
        common pv_common = new common();

        /// <summary>
        /// Builds &lt;install path&gt;\backup and creates it when it is missing. The returned path
        /// has no trailing separator.
        /// </summary>
        private string getBackupDirectory()
        {
            string backupDirectory = pv_common.getInstallPath() + @"\backup";
            if (!Directory.Exists(backupDirectory))
            {
                Directory.CreateDirectory(backupDirectory);
            }
            return backupDirectory;
        }

        /// <summary>
        /// Root of almost every file written here: the install path from pv_common with \log
        /// appended. The folder is checked and created on each call rather than once, so deleting
        /// it while the program runs costs only a recreate on the next entry.
        /// </summary>
        private string getLogDirectory()
        {
            string logDirectory = pv_common.getInstallPath() + @"\log";
            if (!Directory.Exists(logDirectory))
            {
                Directory.CreateDirectory(logDirectory);
            }
            return logDirectory;
        }

        /// <summary>
        /// Built on getLogDirectory, so calling it also makes sure the log folder exists first. The
        /// result is &lt;install&gt;\log\DataSync, used by TimerStatusLog and the per-table
        /// DataSync logs.
        /// </summary>
        private string getDataSyncDirectory()
        {
            string dataSyncDirectory = getLogDirectory() + @"\DataSync";
            if (!Directory.Exists(dataSyncDirectory))
            {
                Directory.CreateDirectory(dataSyncDirectory);
            }
            return dataSyncDirectory;
        }

        /// <summary>
        /// &lt;install&gt;\log\HQOutletDataSync. It is shared by the HQ outlet error and
        /// information logs and is the parent of the Post and Get folders.
        /// </summary>
        private string getHQOutletDataSyncDirectory()
        {
            string dataSyncDirectory = getLogDirectory() + @"\HQOutletDataSync";
            if (!Directory.Exists(dataSyncDirectory))
            {
                Directory.CreateDirectory(dataSyncDirectory);
            }
            return dataSyncDirectory;
        }

        /// <summary>
        /// Destination of WriteHQOutletDataSyncTableData, which keeps one text file per table.
        /// </summary>
        private string getHQOutletDataSyncPostDirectory()
        {
            string dataSyncDirectory = getHQOutletDataSyncDirectory() + @"\Post";
            if (!Directory.Exists(dataSyncDirectory))
            {
                Directory.CreateDirectory(dataSyncDirectory);
            }
            return dataSyncDirectory;
        }

        /// <summary>
        /// Builds the Get folder beside Post under HQOutletDataSync and creates it when it is
        /// missing.
        /// </summary>
        private string getHQOutletDataSyncGetDirectory()
        {
            string dataSyncDirectory = getHQOutletDataSyncDirectory() + @"\Get";
            if (!Directory.Exists(dataSyncDirectory))
            {
                Directory.CreateDirectory(dataSyncDirectory);
            }
            return dataSyncDirectory;
        }

        /// <summary>
        /// Creates two levels, &lt;install&gt;\log\3rdPartyLog\&lt;APIName&gt;, parent first, and
        /// returns the inner one. APIName is concatenated unchanged: a value containing a backslash
        /// gives deeper nesting, because Directory.CreateDirectory builds every missing level.
        /// Characters that are invalid in a path make the call throw into the caller's catch.
        /// </summary>
        private string get3rdPartyRequestLogDirectory(string APIName)
        {
            string parentDirectory = getLogDirectory() + @"\3rdPartyLog";
            if (!Directory.Exists(parentDirectory))
            {
                Directory.CreateDirectory(parentDirectory);
            }
            string thirdPartyDirectory = parentDirectory + @"\" + APIName;
            if (!Directory.Exists(thirdPartyDirectory))
            {
                Directory.CreateDirectory(thirdPartyDirectory);
            }
            return thirdPartyDirectory;
        }

        /// <summary>
        /// Appends one block to &lt;DataSync&gt;\&lt;LogFileName&gt;.log listing each named timer's
        /// Enabled state. For a list holding ("SyncTimer", an enabled timer) and ("Backup", null),
        /// the block is: a separator, '&lt;now&gt;, Name : SyncTimer, Enabled Status Is True',
        /// '&lt;now&gt;, Name : Backup, Object Is Null', a separator, and a line holding one space.
        /// An empty list still writes the two separators and the spacer line.
        /// </summary>
        public void TimerStatusLog(List<Tuple<string, System.Timers.Timer>> ListTupleTimers, string LogFileName)
        {
            StreamWriter streamWriter = null;
            try
            {
                string dataSyncDirectory = getDataSyncDirectory();
                // Inside this method, LogFileName is the string parameter, which hides the nested
                // enum of the same name. It becomes the file's base name with a .log extension,
                // unlike the .txt used by the other writers.
                string strLogFile = dataSyncDirectory + @"\" + LogFileName + ".log";
                // The path goes to pv_common.logFileSizeCheck before the file is opened. Every
                // writer that makes this call passes true, except the two performance logs, which
                // pass false.
                pv_common.logFileSizeCheck(strLogFile, true);
                // The second argument selects append mode, and the file is created if it is
                // absent, so entries build up across runs.
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                foreach (Tuple<string, System.Timers.Timer> t in ListTupleTimers)
                {
                    // The timestamp is taken for each line, so the lines of one block can show
                    // slightly different times. A null timer is reported as text instead of being
                    // dereferenced.
                    streamWriter.WriteLine(DateTime.Now.ToString() + ", Name : " + t.Item1 + ", " + ((t.Item2 == null) ? "Object Is Null" : ("Enabled Status Is " + t.Item2.Enabled.ToString())));
                }
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine(" ");
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                // Only the failure's stack trace reaches the fallback file, not its message or
                // type. That file lies beside the running application rather than in the log
                // folder, so the record is still written when the log folder cannot be created or
                // opened.
                WriteLoglocal(ex.StackTrace);
            }
        }

        /// <summary>
        /// Maps the enum value to a base name, then appends three lines to
        /// &lt;log&gt;\&lt;name&gt;Log.txt: a separator, '&lt;now&gt; : &lt;Message&gt;', and a
        /// separator. For LogFileName.StockTaking the file is StockTakingLog.txt. A value without a
        /// branch returns before any folder or file is touched.
        /// </summary>
        public void WriteErrorLog(LogFileName lfn, string Message)
        {
            StreamWriter streamWriter = null;
            try
            {
                // Every branch below either assigns a name or returns, so this empty starting
                // value never reaches a path.
                string FileName = "";
                if (lfn == LogFileName.BiznsNowDataSync)
                {
                    FileName = "BiznsNowDataSync";
                }
                else if (lfn == LogFileName.LicenseData)
                {
                    FileName = "LicenseData";
                }
                else if (lfn == LogFileName.OnlineOrderDashboard)
                {
                    FileName = "OnlineOrderDashboard";
                }
                else if (lfn == LogFileName.ServerIISBGTimer)
                {
                    FileName = "ServerIISBGTimer";
                }
                else if (lfn == LogFileName.GetApplicationName)
                {
                    FileName = "GetApplicationName";
                }
                else if (lfn == LogFileName.ApplicationLogInOutAlert)
                {
                    FileName = "ApplicationLogInOutAlert";
                }
                else if (lfn == LogFileName.TenderModule)
                {
                    FileName = "TenderModuleLog";
                }
                else if (lfn == LogFileName.StockTaking)
                {
                    FileName = "StockTaking";
                }
                else if (lfn == LogFileName.AppExitBackup)
                {
                    FileName = "AppExitBackup";
                }
                else if (lfn == LogFileName.ItemPicking)
                {
                    FileName = "ItemPicking";
                }
                else if (lfn == LogFileName.ShortcutEXE)
                {
                    FileName = "ShortcutEXE";
                }
                else if (lfn == LogFileName.ShortcutEXEPrint)
                {
                    FileName = "ShortcutEXEPrint";
                }
                else if (lfn == LogFileName.ProductDownload)
                {
                    FileName = "ProductDownload";
                }
                else if (lfn == LogFileName.LicenseCheckAndValidate)
                {
                    FileName = "LicenseCheckAndValidate";
                }
                else if (lfn == LogFileName.LicenseInfoCheck)
                {
                    FileName = "LicenseInfoCheck";
                }
                else if (lfn == LogFileName.Silent_Error_Log)
                {
                    FileName = "Silent_Error_";
                }
                else
                {
                    // PrescriptionUpload, BillStatus and any out-of-range cast such as
                    // (LogFileName)99 end here. No fallback entry is written for a message dropped
                    // this way.
                    return;
                }
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\" + FileName + "Log.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                // DateTime.Now is formatted by its default ToString in the current culture, so the
                // timestamp layout follows the machine's regional settings. The same holds for
                // every timestamp in this class except WriteHQOutletDataSyncTableData.
                streamWriter.WriteLine(System.DateTime.Now + " : " + Message);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }
        /// <summary>
        /// Uses the same three-line block as the enum WriteErrorLog but writes to
        /// &lt;log&gt;\&lt;name&gt;_InformationLog.txt, and only six values have a branch. For
        /// ItemPicking the file is ItemPicking_InformationLog.txt. TenderModule, StockTaking and
        /// the other values without a branch return without writing.
        /// </summary>
        public void WriteInformationLog(LogFileName lfn, string Message)
        {
            StreamWriter streamWriter = null;
            try
            {
                string FileName = "";
                if (lfn == LogFileName.BiznsNowDataSync)
                {
                    FileName = "BiznsNowDataSync";
                }
                else if (lfn == LogFileName.LicenseData)
                {
                    FileName = "LicenseData";
                }
                else if (lfn == LogFileName.OnlineOrderDashboard)
                {
                    FileName = "OnlineOrderDashboard";
                }
                else if (lfn == LogFileName.ServerIISBGTimer)
                {
                    FileName = "ServerIISBGTimer";
                }
                else if (lfn == LogFileName.GetApplicationName)
                {
                    FileName = "GetApplicationName";
                }
                else if (lfn == LogFileName.ItemPicking)
                {
                    FileName = "ItemPicking";
                }
                else
                {
                    return;
                }
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\" + FileName + "_InformationLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine(System.DateTime.Now + " : " + Message);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }
        /// <summary>
        /// Appends a separator, the time and the ExceptionTrace.Trace text of the exception to
        /// &lt;log&gt;\dorrezoCommonToolLog.txt. When showMessageBox is true, it then shows the
        /// exception's Message in a modal error box with a fixed caption. The box comes only after
        /// the file is closed, so the entry is already on disk while the box blocks the calling
        /// thread. If writing fails, the exception jumps to the catch first and no box is shown.
        /// </summary>
        public void WriteError_CommonToolLog(Exception exception, bool showMessageBox)
        {
            StreamWriter streamWriter = null;
            try
            {
                StackTrace stackTrace = new StackTrace(exception, true);
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\dorrezoCommonToolLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine(System.DateTime.Now.ToString());
                streamWriter.WriteLine(ExceptionTrace.Trace(exception));
                streamWriter.Flush();
                streamWriter.Close();
                if (showMessageBox)
                {
                    MessageBox.Show(exception.Message.ToString(), "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }

        /// <summary>
        /// Overload that takes only an exception. It appends a separator, the time and the trace to
        /// &lt;log&gt;\melteLorErrorLog.txt with no closing separator, so the next entry's opening
        /// line divides the two.
        /// </summary>
        public void WriteErrorLog(Exception exception)
        {
            StreamWriter streamWriter = null;
            try
            {
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\melteLorErrorLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine(System.DateTime.Now.ToString());
                streamWriter.WriteLine(ExceptionTrace.Trace(exception));
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }

        /// <summary>
        /// Same layout as WriteErrorLog(Exception), written to dorrezoSettingErrorLog.txt.
        /// </summary>
        public void WriteSettingErrorLog(Exception exception)
        {
            StreamWriter streamWriter = null;
            try
            {
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\dorrezoSettingErrorLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine(System.DateTime.Now.ToString());
                streamWriter.WriteLine(ExceptionTrace.Trace(exception));
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }

        /// <summary>
        /// Writes single-line entries, '&lt;now&gt;: &lt;message&gt;', with no separators, appended
        /// to melteLorDataReceived.txt. A null message concatenates as empty, which leaves just the
        /// timestamp and the colon.
        /// </summary>
        public void WriteInformationLog(string message)
        {
            StreamWriter streamWriter = null;
            try
            {
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\melteLorDataReceived.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine(System.DateTime.Now.ToString() + ": " + message);
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }

        /// <summary>
        /// Fallback sink for every other writer's failures. It writes beside the running
        /// application (AppDomain.CurrentDomain.BaseDirectory) instead of under the install path,
        /// so it does not depend on getLogDirectory. Its empty catch discards any failure, so a
        /// failing fallback neither calls itself again nor throws to the caller.
        /// </summary>
        public void WriteLoglocal(string Message)
        {
            StreamWriter sw = null;
            try
            {
                
                string strLogFile = AppDomain.CurrentDomain.BaseDirectory + @"\AllServiceLocalLogFile.txt";
                // The size check sits inside the try, so a failure there is also swallowed and the
                // line is lost.
                pv_common.logFileSizeCheck(strLogFile, true);
                sw = new StreamWriter(strLogFile, true);
                sw.WriteLine(System.DateTime.Now.ToString() + ": " + Message);
                sw.Flush();
                sw.Close();
            }
            catch { }
        }

        /// <summary>
        /// Appends a labeled block of caller-supplied timing values to dorrezoPerformanceLog.txt.
        /// start, end and total are written as given and never checked against each other. For
        /// example, a caller passing total = end - start for 10:00:00 to 10:00:02.5 gets
        /// 00:00:02.5000000 on the total line.
        /// </summary>
        public void WritePerformanceLog(string className, string methodName, DateTime start, DateTime end, TimeSpan total, string message)
        {
            StreamWriter streamWriter = null;
            try
            {
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\dorrezoPerformanceLog.txt";
                // Passes false where most writers pass true, so the size check runs with its other
                // setting for this file.
                pv_common.logFileSizeCheck(strLogFile, false);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine(System.DateTime.Now.ToString());
                streamWriter.WriteLine("Class Name   :: " + className);
                streamWriter.WriteLine("Method Name  :: " + methodName);
                streamWriter.WriteLine("Start Time   :: " + start);
                streamWriter.WriteLine("End   Time   :: " + end);
                streamWriter.WriteLine("Total Time   :: " + total);
                streamWriter.WriteLine("Total Time   :: " + message);
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }
        /// <summary>
        /// Same timing block as WritePerformanceLog plus a Description line, written to
        /// MRDTPerformanceLog.txt. It also passes false to the size check.
        /// </summary>
        public void WriteMRDTPerformanceLog(string className, string methodName, string description, DateTime start, DateTime end, TimeSpan total)
        {
            StreamWriter streamWriter = null;
            try
            {
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\MRDTPerformanceLog.txt";
                pv_common.logFileSizeCheck(strLogFile, false);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine(System.DateTime.Now.ToString());
                streamWriter.WriteLine("Class Name   :: " + className);
                streamWriter.WriteLine("Method Name  :: " + methodName);
                streamWriter.WriteLine("Description  :: " + description);
                streamWriter.WriteLine("Start Time   :: " + start);
                streamWriter.WriteLine("End   Time   :: " + end);
                streamWriter.WriteLine("Total Time   :: " + total);
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }

        /// <summary>
        /// Keeps one error file per synced table under DataSync: table "Item" writes to
        /// &lt;log&gt;\DataSync\Item_DataSyncLog.txt. The table name is used verbatim, so an empty
        /// name gives _DataSyncLog.txt. A name with path separators sends the write into a
        /// subfolder, and one with invalid characters ends in the catch.
        /// </summary>
        public void WriteDataSyncLog(string SyncTableName, Exception exception)
        {
            StreamWriter streamWriter = null;
            try
            {
                string dataSyncDirectory = getDataSyncDirectory();
                string strLogFile = dataSyncDirectory + @"\" + SyncTableName + "_DataSyncLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine(System.DateTime.Now.ToString());
                streamWriter.WriteLine(ExceptionTrace.Trace(exception));
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }

        /// <summary>
        /// Like WriteDataSyncLog, but under HQOutletDataSync and with a free-text line before the
        /// trace. The exception may be null; the block is then just the separator, the time and
        /// AdditionalMessages, so this method also records notes that have no exception object.
        /// </summary>
        public void WriteHQOutletDataSyncLog(string SyncName, string AdditionalMessages, Exception exception)
        {
            StreamWriter streamWriter = null;
            try
            {
                string dataSyncDirectory = getHQOutletDataSyncDirectory();
                string strLogFile = dataSyncDirectory + @"\" + SyncName + "_DataSyncLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine(System.DateTime.Now.ToString());
                streamWriter.WriteLine(AdditionalMessages);
                if (exception != null)
                {
                    streamWriter.WriteLine(ExceptionTrace.Trace(exception));
                }
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }

        /// <summary>
        /// Writes an entry in two phases that callers pair up. With endLine false it opens a block:
        /// separator, time and message. With endLine true it closes the block, writing the time and
        /// message only when the message has non-blank text, then a separator and a one-space
        /// spacer line. Each call with endLine false starts its own separator, so the sequence
        /// false, false, true gives two opened blocks and one closing.
        /// </summary>
        public void WriteDataSyncInformationLog(string SyncTableName, string message, bool endLine)
        {
            StreamWriter streamWriter = null;
            try
            {
                string dataSyncDirectory = getDataSyncDirectory();
                string strLogFile = dataSyncDirectory + @"\" + SyncTableName + "_DataSyncInformationLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                if (!endLine)
                {
                    streamWriter.WriteLine("***********************************************************************");
                    streamWriter.WriteLine(System.DateTime.Now.ToString());
                    streamWriter.WriteLine(message);
                }
                else
                {
                    // Trim makes a whitespace-only message such as "  " count as empty, so a close
                    // with nothing to say writes only the separator and the spacer. A null message
                    // throws here, and the failure goes to WriteLoglocal.
                    if (message.Trim().Length > 0)
                    {
                        streamWriter.WriteLine(System.DateTime.Now.ToString());
                        streamWriter.WriteLine(message);
                    }
                    streamWriter.WriteLine("***********************************************************************");
                    streamWriter.WriteLine(" ");
                }
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }
        /// <summary>
        /// Same open/close pattern as WriteDataSyncInformationLog, under HQOutletDataSync. endLine
        /// defaults to false, so a call that omits it opens a block.
        /// </summary>
        public void WriteHQOutletDataSyncInformationLog(string SyncName, string message, bool endLine = false)
        {
            StreamWriter streamWriter = null;
            try
            {
                string dataSyncDirectory = getHQOutletDataSyncDirectory();
                string strLogFile = dataSyncDirectory + @"\" + SyncName + "_DataSyncInformationLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                if (!endLine)
                {
                    streamWriter.WriteLine("***********************************************************************");
                    streamWriter.WriteLine(System.DateTime.Now.ToString());
                    streamWriter.WriteLine(message);
                }
                else
                {
                    if (message.Trim().Length > 0)
                    {
                        streamWriter.WriteLine(System.DateTime.Now.ToString());
                        streamWriter.WriteLine(message);
                    }
                    streamWriter.WriteLine("***********************************************************************");
                    streamWriter.WriteLine(" ");
                }
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }

        /// <summary>
        /// Records one posted batch per call in
        /// &lt;log&gt;\HQOutletDataSync\Post\&lt;TableName&gt;.txt. It writes the time, select
        /// query, record count, timestamp range and JSON payload, each on a labeled line. The
        /// separator comes last, so it closes the entry rather than opening it as in the other
        /// writers.
        /// </summary>
        public void WriteHQOutletDataSyncTableData(string TableName, string SelectQuery, long TotalRecords, long StartTimeStampValue, long EndTimeStampValue,string JsonData)
        {
            StreamWriter streamWriter = null;
            try
            {
                string dataSyncDirectory = getHQOutletDataSyncPostDirectory();
                string strLogFile = dataSyncDirectory + @"\" + TableName + ".txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                // This is the only fixed-format timestamp here. hh is the 12-hour hour and no
                // AM/PM marker is written, so 14:05:09 and 02:05:09 both appear as 02:05:09.
                streamWriter.WriteLine("Date Time: " + System.DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"));
                streamWriter.WriteLine("Select Query: " + SelectQuery);
                streamWriter.WriteLine("Total Records: " + TotalRecords);
                streamWriter.WriteLine("Start TimeStamp Value: " + StartTimeStampValue);
                streamWriter.WriteLine("End TimeStamp Value: " + EndTimeStampValue);
                streamWriter.WriteLine("Json Data: " + JsonData);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }
        /// <summary>
        /// The three Write3rdPartyAPISyncLog overloads all write to
        /// &lt;log&gt;\3rdPartyLog\&lt;APIName&gt;\&lt;RequestName&gt;_SyncLog.txt, so their
        /// entries interleave in one file. This one writes a separator, the time and the exception
        /// trace.
        /// </summary>
        public void Write3rdPartyAPISyncLog(string APIName, string RequestName, Exception exception)
        {
            StreamWriter streamWriter = null;
            try
            {
                string dataSyncDirectory = get3rdPartyRequestLogDirectory(APIName);
                string strLogFile = dataSyncDirectory + @"\" + RequestName + "_SyncLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine(System.DateTime.Now.ToString());
                streamWriter.WriteLine(ExceptionTrace.Trace(exception));
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }
        /// <summary>
        /// Text variant for failures that have no exception object. The message follows an
        /// 'Exception  ::' label, and otherInformation is added under an 'Other Information'
        /// heading line only when it is not exactly the empty string.
        /// </summary>
        public void Write3rdPartyAPISyncLog(string APIName, string RequestName, string message, string otherInformation)
        {
            StreamWriter streamWriter = null;
            try
            {
                string dataSyncDirectory = get3rdPartyRequestLogDirectory(APIName);
                string strLogFile = dataSyncDirectory + @"\" + RequestName + "_SyncLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine(System.DateTime.Now.ToString());
                streamWriter.WriteLine("Exception  :: " + message);
                // The comparison with "" happens before trimming. A whitespace-only value
                // therefore still writes the heading followed by an empty line, and a null value
                // throws into the catch.
                if (!otherInformation.Equals(""))
                {
                    streamWriter.WriteLine("Other Information" + Environment.NewLine + otherInformation.Trim());
                }
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }
        /// <summary>
        /// Combines the first two overloads: the exception trace, plus the optional Other
        /// Information section under the same empty-string rule.
        /// </summary>
        public void Write3rdPartyAPISyncLog(string APIName, string RequestName, Exception exception, string otherInformation)
        {
            StreamWriter streamWriter = null;
            try
            {
                string dataSyncDirectory = get3rdPartyRequestLogDirectory(APIName);
                string strLogFile = dataSyncDirectory + @"\" + RequestName + "_SyncLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine(System.DateTime.Now.ToString());
                streamWriter.WriteLine(ExceptionTrace.Trace(exception));
                if (!otherInformation.Equals(""))
                {
                    streamWriter.WriteLine("Other Information" + Environment.NewLine + otherInformation.Trim());
                }
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }
        /// <summary>
        /// Stores a request body as
        /// &lt;log&gt;\3rdPartyLog\&lt;APIName&gt;\&lt;APIName&gt;\&lt;RequestName&gt;.bpd: APIName
        /// is appended a second time to the folder returned by the getter, and that inner folder is
        /// created here. File.WriteAllText replaces any existing file, so only the latest body for
        /// each request name is kept, and no size check runs.
        /// </summary>
        public void Write3rdPartyPostData(string APIName, string RequestName, string postData)
        {
            StreamWriter streamWriter = null;
            try
            {
                string strLogFile = get3rdPartyRequestLogDirectory(APIName);
                // strLogFile holds the API folder here, not a file path; the body file goes one
                // level deeper.
                string dataSyncDirectory = strLogFile + @"\" + APIName;
                if (! Directory.Exists(dataSyncDirectory))
                {
                    Directory.CreateDirectory(dataSyncDirectory);
                }
                string fileName = dataSyncDirectory + @"\" + RequestName + ".bpd";
                File.WriteAllText(fileName, postData);
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }
        /// <summary>
        /// Adds a writeMessageOnly mode to the open/close pattern of the DataSync information logs,
        /// writing to &lt;APIName&gt;\&lt;SyncName&gt;_SyncInformationLog.txt. writeMessageOnly is
        /// checked before endLine. When it is true, only the raw message line is written, so
        /// callers can add lines inside a block opened earlier without a new separator or
        /// timestamp. A typical sequence is (false, false) to open, (true, either) for body lines,
        /// then (false, true) to close.
        /// </summary>
        public void Write3rdPartyAPISyncInformationLog(string APIName, string SyncName, string message, bool writeMessageOnly, bool endLine)
        {
            StreamWriter streamWriter = null;
            try
            {
                string dataSyncDirectory = get3rdPartyRequestLogDirectory(APIName);
                string strLogFile = dataSyncDirectory + @"\" + SyncName + "_SyncInformationLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                if (writeMessageOnly)
                {
                    streamWriter.WriteLine(message);
                }
                else if (!endLine)
                {
                    streamWriter.WriteLine("***********************************************************************");
                    streamWriter.WriteLine(System.DateTime.Now.ToString());
                    streamWriter.WriteLine(message);
                }
                else
                {
                    if (message.Trim().Length > 0)
                    {
                        streamWriter.WriteLine(System.DateTime.Now.ToString());
                        streamWriter.WriteLine(message);
                    }
                    streamWriter.WriteLine("***********************************************************************");
                    streamWriter.WriteLine(" ");
                }
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }

        /// <summary>
        /// The backup writers that follow each write one block, a separator, '&lt;now&gt; :
        /// &lt;Message&gt;' and a separator, and differ only in their file under the log folder.
        /// This one uses BackupNotifyLog.txt.
        /// </summary>
        public void WriteBackupNotifyLog(string Message)
        {
            StreamWriter streamWriter = null;
            try
            {
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\BackupNotifyLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine(System.DateTime.Now + " : " + Message);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }

        /// <summary>
        /// Error entries for taken backups go to BackupTakenLog.txt. WriteBackupTakenInformationLog
        /// keeps the informational ones apart in BackupTakenInformationLog.txt.
        /// </summary>
        public void WriteBackupTakenErrorLog(string Message)
        {
            StreamWriter streamWriter = null;
            try
            {
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\BackupTakenLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine(System.DateTime.Now + " : " + Message);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }

        /// <summary>
        /// Informational counterpart of WriteBackupTakenErrorLog, with the same block layout.
        /// </summary>
        public void WriteBackupTakenInformationLog(string Message)
        {
            StreamWriter streamWriter = null;
            try
            {
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\BackupTakenInformationLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine(System.DateTime.Now + " : " + Message);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }

        /// <summary>
        /// Download failures go to BackupDownloadLog.txt; the informational counterpart is
        /// WriteBackupDownloadInformationLog.
        /// </summary>
        public void WriteBackupDownloadErrorLog(string Message)
        {
            StreamWriter streamWriter = null;
            try
            {
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\BackupDownloadLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine(System.DateTime.Now + " : " + Message);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }
        /// <summary>
        /// The file name is ManulBackupLog.txt exactly, and anything that collects these logs has
        /// to use that name.
        /// </summary>
        public void WriteManualBackupErrorLog(string Message)
        {
            StreamWriter streamWriter = null;
            try
            {
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\ManulBackupLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine(System.DateTime.Now + " : " + Message);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }

        public void WriteBackupDownloadInformationLog(string Message)
        {
            StreamWriter streamWriter = null;
            try
            {
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\BackupDownloadInformationLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine(System.DateTime.Now + " : " + Message);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }

        /// <summary>
        /// BackupNotifyInformationLog.txt pairs with BackupNotifyLog.txt in the same way the taken
        /// and download pairs do.
        /// </summary>
        public void WriteBackupNotifyInformationLog(string Message)
        {
            StreamWriter streamWriter = null;
            try
            {
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\BackupNotifyInformationLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine(System.DateTime.Now + " : " + Message);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }

        /// <summary>
        /// Same block layout, written to BackupNotifyTimerLog.txt.
        /// </summary>
        public void WriteBackupNotifyTimerLog(string Message)
        {
            StreamWriter streamWriter = null;
            try
            {
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\BackupNotifyTimerLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine(System.DateTime.Now + " : " + Message);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }

        /// <summary>
        /// Appends a separator and the time to WeighingScaleLog.txt, then at most one detail line:
        /// the timeout's Message if a TimeoutException was passed, otherwise the full trace of
        /// exception, otherwise nothing. Passing both writes only the timeout message. Passing
        /// neither still leaves a timestamped entry with no detail.
        /// </summary>
        public void WriteDeviceProcessLog(deviceProcessType dpt, Exception exception, TimeoutException timeoutexception = null)
        {
            StreamWriter streamWriter = null;
            try
            {
                string FileName = "";
                // Only WeighingScale (and its Error entries) has a file name. Any other cast value
                // returns without writing.
                if (dpt == deviceProcessType.WeighingScale || dpt == deviceProcessType.Error)
                {
                    FileName = "WeighingScaleLog.txt";
                }
                else
                {
                    return;
                }
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\" + FileName;
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine(System.DateTime.Now.ToString());
                if (timeoutexception != null)
                {
                    streamWriter.WriteLine(timeoutexception.Message);
                }
                else if (exception != null)
                {
                    streamWriter.WriteLine(ExceptionTrace.Trace(exception));
                }
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }

        /// <summary>
        /// Writes both the exception trace and a caller message, each behind a label, to its own
        /// file under the log folder. The exception is always formatted, so whether a null
        /// exception is accepted depends on ExceptionTrace.Trace.
        /// </summary>
        public void WriteTallyExportLog(Exception exception, string message)
        {
            StreamWriter streamWriter = null;
            try
            {
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\TallyLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine(System.DateTime.Now.ToString());
                streamWriter.WriteLine("Exception  :: " + ExceptionTrace.Trace(exception));
                streamWriter.WriteLine("Message    :: " + message);
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }

        /// <summary>
        /// Takes the error as separate strings rather than an exception. The block has separators
        /// on both sides, and the function name comes before the time. The title becomes the label
        /// of the message line, so title "Error" and message "timeout" give 'Error :: timeout'.
        /// </summary>
        public void WriteOfflineRegisterLicenseErrorLog(string functionName, string title, string Message, string StackTrace)
        {
            StreamWriter streamWriter = null;
            try
            {
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\dorrezoOfflineCRMRegisterLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine("Function Name :: " + functionName);
                streamWriter.WriteLine(System.DateTime.Now.ToString());
                streamWriter.WriteLine(title + " :: " + Message);
                // Within this method the StackTrace parameter hides System.Diagnostics.StackTrace.
                // An empty string skips this line, and a null one throws into the catch.
                if (!StackTrace.Equals(""))
                {
                    streamWriter.WriteLine("StackTrace :: " + StackTrace);
                }
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }

        /// <summary>
        /// Puts the function name and the time on one line, as in 'Function Name ::
        /// Sync[&lt;now&gt;]', followed by the labeled exception trace and a closing separator, in
        /// ServerIISLog.txt.
        /// </summary>
        public void WriteServerIISErrorLog(string functionName, Exception exception)
        {
            StreamWriter streamWriter = null;
            try
            {
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\ServerIISLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine("Function Name :: " + functionName + "[" + System.DateTime.Now.ToString() + "]");
                streamWriter.WriteLine("Exception : " + ExceptionTrace.Trace(exception));
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }
        /// <summary>
        /// Same layout as WriteServerIISErrorLog, written to ServerIISBackupLog.txt.
        /// </summary>
        public void WriteServerIISBackupErrorLog(string functionName, Exception exception)
        {
            StreamWriter streamWriter = null;
            try
            {
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\ServerIISBackupLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine("Function Name :: " + functionName + "[" + System.DateTime.Now.ToString() + "]");
                streamWriter.WriteLine("Exception : " + ExceptionTrace.Trace(exception));
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }
        /// <summary>
        /// Also writes to ServerIISBackupLog.txt, so its message entries interleave with the
        /// exception entries from WriteServerIISBackupErrorLog in one file.
        /// </summary>
        public void WriteServerIISInformationLog(string functionName, string message)
        {
            StreamWriter streamWriter = null;
            try
            {
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\ServerIISBackupLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine("Function Name :: " + functionName + "[" + System.DateTime.Now.ToString() + "]");
                streamWriter.WriteLine("Message : " + message);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }

        /// <summary>
        /// The isClient flag only picks the file: AlertClientLog.txt when true, AlertServerLog.txt
        /// otherwise. The block layout matches the ServerIIS writers.
        /// InsertToAlertRequestPendingData sends its own failures here.
        /// </summary>
        public void WriteAlertErrorLog(string functionName, Exception exception, bool isClient)
        {
            StreamWriter streamWriter = null;
            try
            {
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\AlertServerLog.txt";
                if (isClient)
                {
                    strLogFile = logDirectory + @"\AlertClientLog.txt";
                }
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine("Function Name :: " + functionName + "[" + System.DateTime.Now.ToString() + "]");
                streamWriter.WriteLine("Exception : " + ExceptionTrace.Trace(exception));
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }

        /// <summary>
        /// Writes the function name and the time on separate lines, then a labeled trace, with
        /// separators on both sides, to dorrezoLicenseLog.txt.
        /// </summary>
        public void WriteLicenseErrorLog(string functionName, Exception exception)
        {
            StreamWriter streamWriter = null;
            try
            {
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\dorrezoLicenseLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine("Function Name :: " + functionName);
                streamWriter.WriteLine(System.DateTime.Now.ToString());
                streamWriter.WriteLine("Exception :: " + ExceptionTrace.Trace(exception));
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }
        /// <summary>
        /// Same layout as WriteLicenseErrorLog, written to vstmVerticalLicenseLog.txt.
        /// </summary>
        public void WritemVerticalLicenseErrorLog(string functionName, Exception exception)
        {
            StreamWriter streamWriter = null;
            try
            {
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\vstmVerticalLicenseLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine("Function Name :: " + functionName);
                streamWriter.WriteLine(System.DateTime.Now.ToString());
                streamWriter.WriteLine("Exception :: " + ExceptionTrace.Trace(exception));
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }

        /// <summary>
        /// Queues an alert request as a row in alert_request_pending_data instead of writing a
        /// file. The row holds the alert id, the argument value, this machine's name, the database
        /// server's getdate() time and the fixed creator code 'C'. The statement runs through
        /// SQLCMD.executeNonQuery on the given connection string, with 5000 as the final argument.
        /// Any failure is logged through WriteAlertErrorLog, with isClient choosing the file, and
        /// nothing is thrown to the caller.
        /// </summary>
        public void InsertToAlertRequestPendingData(int alertId, string argumentValue, string sqlConnection,bool isClient)
        {
            try
            {
                // Single quotes in argumentValue are doubled so the value stays inside its SQL
                // string literal: a'b is sent as 'a''b' and stored as a'b. alertId is an int and
                // is concatenated without quotes. A null argumentValue throws at Replace, and the
                // failure ends in the alert log.
                SQLCMD.executeNonQuery(@"insert into alert_request_pending_data (arpd_ash_id, arpd_script_argument_value, arpd_request_system, arpd_createddate,arpd_createdby) values("
                 + alertId + @",'" + argumentValue.Replace("'", "''") + @"','" + Environment.MachineName + @"',getdate(),'C')",sqlConnection,5000);
            }
            catch (Exception ex)
            {
                WriteAlertErrorLog("InsertToAlertRequestPendingData", ex,isClient);
            }
        }

        /// <summary>
        /// Same layout as the ServerIIS writers, with the function name and time on one line,
        /// written to PrintDesignLog.txt.
        /// </summary>
        public void WritePrintDesignErrorLog(string functionName, Exception exception)
        {
            StreamWriter streamWriter = null;
            try
            {
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\PrintDesignLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine("Function Name :: " + functionName + "[" + System.DateTime.Now.ToString() + "]");
                streamWriter.WriteLine("Exception : " + ExceptionTrace.Trace(exception));
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }
        /// <summary>
        /// Same layout again, written to PrintWriteLog.txt, which keeps these entries apart from
        /// PrintDesignLog.txt.
        /// </summary>
        public void WritePrintWriteErrorLog(string functionName, Exception exception)
        {
            StreamWriter streamWriter = null;
            try
            {
                string logDirectory = getLogDirectory();
                string strLogFile = logDirectory + @"\PrintWriteLog.txt";
                pv_common.logFileSizeCheck(strLogFile, true);
                streamWriter = new StreamWriter(strLogFile, true);
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.WriteLine("Function Name :: " + functionName + "[" + System.DateTime.Now.ToString() + "]");
                streamWriter.WriteLine("Exception : " + ExceptionTrace.Trace(exception));
                streamWriter.WriteLine("***********************************************************************");
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                WriteLoglocal(ex.StackTrace);
            }
        }
    }
}
