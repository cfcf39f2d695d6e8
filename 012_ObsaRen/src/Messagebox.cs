/*
 * Shows a bootbox alert on the current Web Forms page by registering a startup script, and can
 * send the browser to a URL once the dialog closes. Blank messages show nothing, and any error,
 * such as a handler that is not a Page, is swallowed.
 */
using System;
using System.Web;
using System.Web.UI;

public static class Messagebox
{
	public static void ShowMessage(string stringMessage)
	{
        try
        {
            Page page = (Page)HttpContext.Current.Handler;
            if (stringMessage != null && stringMessage.Trim().Length > 0)
            {
                // Single quotes become double quotes, CRLF and literal \r\n text become </br>,
                // lone line feeds are dropped and leftover backslashes become &#92; before
                // JavaScript string encoding.
                stringMessage = stringMessage.Replace("'", "\"").Replace("\r\n", "</br>").Replace("\n", "").Replace("\\r\\n", "</br>").Replace("\\", "&#92; ");
                ScriptManager.RegisterStartupScript(page, page.GetType(), "function", "bootbox.alert('" + HttpUtility.JavaScriptStringEncode(stringMessage) + "');", true);
            }
        }
        catch (Exception)
        {
        }
	}
    public static void ShowMessage(string stringMessage, string stringURL)
    {
        try
        {
             
            Page page = (Page)HttpContext.Current.Handler;
            if (stringMessage != null && stringMessage.Trim().Length > 0)
            {
                // A blank URL gives an empty callback. Unlike the first overload, lone line feeds
                // stay in the message.
                stringURL = stringURL != null && stringURL.Trim().Length > 0 ? "window.location = '" + HttpUtility.JavaScriptStringEncode(stringURL) + "';" : "";
                stringMessage = stringMessage.Replace("'", "\"").Replace("\r\n", "</br>").Replace("\\r\\n", "</br>").Replace("\\", "&#92; ");
                ScriptManager.RegisterStartupScript(page, page.GetType(), "function", "bootbox.alert('" + HttpUtility.JavaScriptStringEncode(stringMessage) + "',function(){" + stringURL + "});", true);
            }
        }
        catch (Exception)
        {
        }
    }
}
