/*
 * Checks that a URL answers an HTTP request and, if it does, starts downloading it to a local file
 * in the background. The constructor calls weburl.Exists first and throws when that check fails.
 * Otherwise it attaches the progress and completion handlers to a WebClient before
 * DownloadFileAsync starts, so no event can fire before a handler is attached. getURLOnly is a
 * separate helper that drops the last '/' segment of a URL.
 */
using System;
using System.IO;
using System.Net;
using System.ComponentModel;
 
namespace Calleria.Tools.Common
{
    class WebURLDownloadFile
    {
        public string getURLOnly(string downloadFileURL)
        {
            string strURL = "";
            string[] sURL = downloadFileURL.Split(new char[] { '/' });

            for (int i = 0; i < sURL.Length - 1; i++)
            {
                if (strURL.Trim().Length > 0) strURL = strURL + "/";

                strURL = strURL + sURL[i];
            }

            return strURL;
        }

        public WebURLDownloadFile(string downloadFileURL, string saveLocationWithFileName)
        {
            string downloadFileFolder = getURLOnly(downloadFileURL);

            if (weburl.Exists(downloadFileURL, 500, 50000))
            {
                WebClient client = new WebClient();
                client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                client.DownloadFileCompleted += new AsyncCompletedEventHandler(client_DownloadFileCompleted);
                // Returns at once, so the file is written after the constructor has finished.
                client.DownloadFileAsync(new Uri(downloadFileURL), saveLocationWithFileName);
            }
            else
            {
                throw new System.Exception("Invalid URL " + downloadFileURL);
            }
        }


        void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            double bytesIn = double.Parse(e.BytesReceived.ToString());
            double totalBytes = double.Parse(e.TotalBytesToReceive.ToString());
            // TotalBytesToReceive is -1 when the server sends no length, so the guard yields 0;
            // 512 of 2048 bytes gives 25.
            double percentage = totalBytes > 0 ? bytesIn / totalBytes * 100 : 0;

            int percrntageProgress = int.Parse(Math.Truncate(percentage).ToString());
        }

        void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
        }
    }

    public static class weburl
    {
        public static bool Exists(string url, int connectionLimit, int RequestTimeOut)
        {
            bool blnExists = true;

            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);

                request.KeepAlive = false;
                request.ProtocolVersion = HttpVersion.Version10;

                request.ServicePoint.ConnectionLimit = connectionLimit;
                request.Headers.Add("UserAgent", "Pentia; MSI");

                // A timeout of 0 becomes -1, an infinite wait; other values are milliseconds.
                request.Timeout = RequestTimeOut.Equals(0) ? -1 : RequestTimeOut;// Default timeout value
                request.ReadWriteTimeout = RequestTimeOut.Equals(0) ? -1 : RequestTimeOut;// Default ReadWriteTimeOut

                // The response is closed at once, so each successful check releases its
                // connection.
                var response = (HttpWebResponse)request.GetResponse();
                response.Close();
            }

            catch (WebException)
            {
                // GetResponse also throws WebException for error status codes such as 404, so
                // those count as missing; other exception types are not caught here.
                blnExists = false;
            }

            return blnExists;
        }
    }
}
