/*
 * Probes a URL and then starts an asynchronous download of it to a file. The constructor asks
 * weburl.Exists first and throws when the probe fails; otherwise it returns at once while
 * WebClient writes the file in the background.
 */
using System;
using System.Net;
using System.IO;

namespace Calleria.Tools.Common
{
    class WebURLDownloadFile
    {
        public string getURLOnly(string downloadFileURL)
        {
            String urlOnlyPath = "";
            String[] urlOnly = downloadFileURL.Split('/');

            for (int skipOne = 0; skipOne < urlOnly.Length - 1; skipOne++)
            {
                if (urlOnlyPath.Trim().Length > 0)
                {
                    urlOnlyPath += "/";
                }

                urlOnlyPath += urlOnly[skipOne];
            }

            return urlOnlyPath;
        }

        public WebURLDownloadFile(string downloadFileURL, string saveLocationWithFileName)
        {
            getURLOnly(downloadFileURL);

            if (weburl.Exists(downloadFileURL, 500, 50000))
            {
                WebClient client = new WebClient();
                client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                client.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(client_DownloadFileCompleted);
                client.DownloadFileAsync(new Uri(downloadFileURL), saveLocationWithFileName);
            }
            else
            {
                throw new Exception("Invalid URL " + downloadFileURL);
            }
        }

        void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            Double bytesIn = Double.Parse(e.BytesReceived.ToString());
            Double totalBytes = Double.Parse(e.TotalBytesToReceive.ToString());
            Double percentage = bytesIn / totalBytes * 100;
            // TotalBytesToReceive is -1 when the server sends no length, so the percentage is
            // forced to 0 then.
            int var = (totalBytes > 0) ? (int)Math.Truncate(percentage) : 0;
        }

        void client_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
        }
    }

    public static class weburl
    {
        /// <summary>
        /// Sends a GET and returns false only on a WebException, which covers error status codes,
        /// timeouts and unreachable hosts. Other errors, such as a malformed URL, reach the caller,
        /// and a RequestTimeOut of 0 means no timeout.
        /// </summary>
        public static Boolean Exists(String url, Int32 connectionLimit, int RequestTimeOut)
        {
            Boolean isValidURL = true;

            try
            {
                HttpWebRequest webRequest = HttpWebRequest.Create(url) as HttpWebRequest;
                webRequest.KeepAlive = false;
                webRequest.ProtocolVersion = HttpVersion.Version10;
                webRequest.ServicePoint.ConnectionLimit = connectionLimit;
                webRequest.Headers.Add("UserAgent", "Pentia; MSI");
                webRequest.Timeout = (RequestTimeOut.Equals(0) ? -1 : RequestTimeOut);
                webRequest.ReadWriteTimeout = (RequestTimeOut.Equals(0) ? -1 : RequestTimeOut);

                HttpWebResponse response = webRequest.GetResponse() as HttpWebResponse;
            }
            catch (WebException)
            {
                isValidURL = false;
            }

            return isValidURL;
        }
    }
}
