/*
 * Sends sync progress text either to a RichTextBox on screen or, when no box is given, to the
 * shared Log instance's data-sync logs. write prints a message, or an exception's message and
 * trace, while writeDot prints progress dots. Both use the box's Tag to record whether the last
 * output was a dot ("1") or a line ("").
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Calleria.Tools.Common;


namespace Calleria.DataSync
{
    public static class dataSyncExecuteLog
    {
        /// <summary>
        /// A single Log instance is shared by every call and is used only when logText is null.
        /// </summary>
        static Log pvlog = new Log();
        public static void write(string TableDescription, RichTextBox logText, string message, bool doubleNewLine,Exception exp) {

            if (logText != null)
            {
                logText.Tag = "";
                if (exp==null) {
                    logText.AppendText(message);
                    logText.AppendText(Environment.NewLine);
                    if (doubleNewLine)
                    {
                        logText.AppendText(Environment.NewLine);
                    }
                }
                else if (exp != null) {
                    logText.AppendText(Environment.NewLine);
                    logText.AppendText("Message :: " + exp.Message);
                    logText.AppendText(Environment.NewLine);
                    logText.AppendText("StackTrace :: " + ExceptionTrace.Trace(exp));
                    logText.AppendText(Environment.NewLine);
                    // Marks an error by setting the control's ForeColor to red; the message
                    // argument is not written in this branch.
                    logText.ForeColor = Color.Red;
                }
                // Refresh repaints the control at once, so appended text is visible without
                // waiting for the message loop.
                logText.Refresh();
            }
            else {
                // Without a box, TableDescription is passed to the log, and message is dropped
                // whenever an exception is given.
                if (exp != null) { 
                    pvlog.WriteDataSyncLog(TableDescription, exp);
                }
                else if (exp== null)
                {
                    pvlog.WriteDataSyncInformationLog(TableDescription, message, doubleNewLine);
                }
            }
        }
        public static void writeDot(RichTextBox logText, bool NewLine)
        {
            if (logText != null)
            {
                if (NewLine)
                {
                    logText.Tag = "";
                    logText.AppendText(Environment.NewLine );
                }
                else
                {
                    logText.Tag = "1";
                    logText.AppendText(".");
                }
                logText.Refresh();
            }

        }
    }
}
