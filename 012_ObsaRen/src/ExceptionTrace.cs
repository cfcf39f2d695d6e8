/*
 * Formats an exception's message, source and stack trace as three labelled lines, where {1} is the
 * newline after each. A null exception yields an empty string.
 */
using System;

public static class ExceptionTrace
{
    private static readonly String ExceptionFormatString;
    static ExceptionTrace()
    {
        ExceptionFormatString = @"Exception message: {0}{1}Exception Source: {2}{1}Exception StackTrace: {3}{1}";
    }
    public static string Trace(Exception exp)
    {
        if (exp == null)
        {
            return "";
        }
        return string.Format(ExceptionFormatString, exp.Message,
            Environment.NewLine, exp.Source, exp.StackTrace);
    }
}
