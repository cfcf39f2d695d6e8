using System;
using System.Windows.Forms;

namespace Calleria.ServicePack
{
    /// <summary>
    /// This class is used to process the log file...
    /// </summary>
    public static class queryExecuteLog
    {
        /// <summary>
        /// This method is used to write the log file.
        /// </summary>
        /// <param name="logText">richtext box object</param>
        /// <param name="message">message to be shown</param>
        /// <param name="doubleNewLine">line feed</param>
        /// <param name="error">diaplay error log message</param>
        public static void write(ref RichTextBox logText, string message, bool doubleNewLine, bool error)
        {
            // The box is written through directly. A null logText throws, and every caller passes
            // the form's box.
            logText.AppendText(message);
            logText.AppendText(Environment.NewLine);
            if (doubleNewLine)
            {
                logText.AppendText(Environment.NewLine);
            }
            if (error)
            {
                // Color applies to the whole box, not just this message, and is never reset for
                // later messages.
                logText.ForeColor = System.Drawing.Color.Blue;
            }
            logText.Refresh();
        }
    }
}
