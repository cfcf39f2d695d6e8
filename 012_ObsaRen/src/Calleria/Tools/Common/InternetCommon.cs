/*
 * Network helpers: a connectivity check through wininet, a handler that chooses which message to
 * show for a WebException, a current-time fetch from a web server's Date header, and an external
 * IPv4 lookup through public echo services. The methods are independent except that
 * webClientException calls IsInternetAvailable.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Net;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Calleria.Tools.Common
{
    public static class InternetCommon
    {
        [DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState")]
        private static extern bool InternetGetConnectedState(out int description, int reservedValue);

        /// <summary>
        /// Returns the system's connected-state flag; the description flags are ignored and no host
        /// is contacted.
        /// </summary>
        public static bool IsInternetAvailable()
        {
            int description;
            return InternetGetConnectedState(out description, 0);
        }

        public static void webClientException(WebException exp, bool showMessageBox)
        {
            // With a connection, the exception's own message is shown; without one, a generic
            // connectivity message is shown instead. Nothing is shown when showMessageBox is
            // false.
            bool isInternetCnnction = IsInternetAvailable();
            if (isInternetCnnction)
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
        /// Parses the HTTP Date header in its RFC 1123 form as UTC. With AssumeUniversal alone, the
        /// returned value is converted to local time. Network errors or a missing header throw to
        /// the caller.
        /// </summary>
        public static DateTime GetDateTime()
        {
            var myHttpWebRequest = (HttpWebRequest)WebRequest.Create("http://www.microsoft.com");
            using (var response = myHttpWebRequest.GetResponse())
            {
                string todaysDates = response.Headers["date"];
                return DateTime.ParseExact(todaysDates,
                                           "ddd, dd MMM yyyy HH:mm:ss 'GMT'",
                                           CultureInfo.InvariantCulture.DateTimeFormat,
                                           DateTimeStyles.AssumeUniversal);
            }
        }

        /// <summary>
        /// Tries the second service only if the first fails or returns nothing, then keeps the
        /// first dotted quad in the reply. No match makes the indexing throw, which is caught and
        /// yields "".
        /// </summary>
        public static string GetInternetIP()
        {
            string pv_externalIP = "";
            try
            {
                pv_externalIP = (new WebClient()).DownloadString("http://checkip.dyndns.org/");
            }
            catch
            {
                pv_externalIP = "";
            }
            if (pv_externalIP.Equals(""))
            {
                try
                {
                    pv_externalIP = (new WebClient()).DownloadString("http://icanhazip.com/");
                }
                catch
                {
                    pv_externalIP = "";
                }
            }
            if (!pv_externalIP.Equals(""))
            {
                try
                {
                    Regex myRegex = new Regex(@"\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}");
                    pv_externalIP = myRegex.Matches(pv_externalIP)[0].ToString();
                }
                catch
                {
                    pv_externalIP = "";
                }
            }
            return pv_externalIP;
        }
    }
}
