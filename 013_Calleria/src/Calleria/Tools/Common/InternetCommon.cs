/*
 * Provides network helpers for the desktop client. They cover a connectivity check through wininet
 * and a message for a failed web request that depends on that check. They also read the current
 * time from a web server's Date header and find the machine's public IPv4 address using two lookup
 * services.
 */
using System;
using System.Net;
using System.Globalization;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace Calleria.Tools.Common
{
    public static class InternetCommon
    {
        [DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int description, int reservedValue);

        /// <summary>
        /// This function return true if internet connected.
        /// </summary>
        /// <returns></returns>
        public static bool IsInternetAvailable()
        {
            int desc;
            // The connection flags returned in desc are discarded; only the boolean result is
            // used.
            return InternetGetConnectedState(out desc, 0);
        }

        /// <summary>
        /// When showMessageBox is false nothing happens. Otherwise the exception text is shown if a
        /// connection is reported, and a prompt to check connectivity if not.
        /// </summary>
        public static void webClientException(System.Net.WebException exp, bool showMessageBox)
        {
            if (IsInternetAvailable())
            {
                if (showMessageBox)
                {
                    MessageBox.Show(exp.Message);
                }
            }
            else
            {
                if (showMessageBox)
                {
                    MessageBox.Show("Please check internet connectivity.");
                }
            }
        }

        /// <summary>
        /// get internet date time
        /// </summary>
        public static DateTime GetDateTime()
        {
            // The time comes from the HTTP Date header, which is RFC 1123 format in GMT. The
            // response is closed once the header is read.
            HttpWebRequest webRequest = ((HttpWebRequest)WebRequest.Create("http://www.microsoft.com"));
            string dateResponse;
            using (WebResponse webResponse = webRequest.GetResponse())
            {
                dateResponse = webResponse.Headers["date"];
            }

            // The header must match this pattern exactly or ParseExact throws FormatException.
            // With AssumeUniversal alone, the parsed GMT time is returned converted to local time.
            return DateTime.ParseExact(dateResponse, "ddd, dd MMM yyyy HH:mm:ss 'GMT'", CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AssumeUniversal
            );
        }

        /// <summary>
        /// get internet ip address
        /// </summary>
        public static string GetInternetIP()
        {
            string ipAddress = "";
            try
            {
                ipAddress = new System.Net.WebClient().DownloadString("http://checkip.dyndns.org/");
            }
            catch
            {
                ipAddress = "";
            }
            // The second service is tried only when the first one threw or returned empty text.
            if (ipAddress.Equals(""))
            {
                try
                {
                    ipAddress = new System.Net.WebClient().DownloadString("http://icanhazip.com/");
                }
                catch
                {
                    ipAddress = "";
                }
            }
            if (!ipAddress.Equals(""))
            {
                try
                {
                    // Both services return text around the address, so the first group of four
                    // dot-separated numbers is kept. When there is no match, indexing [0] throws
                    // and the result becomes empty.
                    ipAddress = new Regex(@"\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}").Matches(ipAddress)[0].ToString();
                }
                catch { ipAddress = ""; }
            }
            return ipAddress;
        }
    }
}
