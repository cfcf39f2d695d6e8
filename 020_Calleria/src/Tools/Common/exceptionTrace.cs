/*
 * Formats an exception's message, line number, source and stack trace into one multi-line string,
 * or returns an empty string for null.
 */
using System;

namespace Calleria.Tools.Common
{
    public static class ExceptionTrace
    {
        private static readonly string ExceptionFormatString = "Exception message: {0}{1}Exception Source: {2}{1}Exception StackTrace: {3}{1}";
        public static string Trace(Exception exp)
        {
            if (exp == null)
            {
                return "";
            }
            return string.Format(ExceptionFormatString, exp.Message + " Line Number : " + exp.ExceptionLineNumber(),
                Environment.NewLine, exp.Source, exp.StackTrace);
        }
        public static int ExceptionLineNumber(this Exception ex)
        {
            int lineNumber = -1;
            try
            {
                int startIndex = ex.StackTrace.LastIndexOf(" ");

                if (startIndex > -1)
                {
                    string lineNum = ex.StackTrace.Substring(startIndex + 1);
                    
                    int.TryParse(lineNum, out lineNumber);
                }
            }
            catch { }
            return lineNumber;
        }
    }
}
