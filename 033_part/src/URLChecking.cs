/*
 * The constructor requests the URL and closes the response. A failed connection or an error status
 * throws out of it, so construction succeeds only when the URL answered.
 */
using System;
using System.Net;
using System.IO;

/// <summary>
/// Summary description for URLChecking
/// </summary>
public class URLChecking
{
    public URLChecking(string url)
	{
        try
        {
            HttpWebRequest myHttpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            HttpWebResponse myHttpWebResponse = (HttpWebResponse)myHttpWebRequest.GetResponse();
            myHttpWebResponse.Close();
        }
        catch (Exception ex)
        {
            throw ex;
        }
	}
}
