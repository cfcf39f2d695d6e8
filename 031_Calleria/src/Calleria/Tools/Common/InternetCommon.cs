/*
 * Network helpers: a connectivity check, a message for failed web requests, the current time from
 * a web server's Date header, and the machine's public IPv4 address. webClientException relies on
 * IsInternetAvailable to choose between showing the request's own error and a connectivity hint.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Net;
using System.Net.NetworkInformation;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Calleria.Tools.Common
{
    public static class InternetCommon
    {
        // wininet's InternetGetConnectedState, through its managed stand-in (stubs/WinInet) so it works under Mono too.
        static bool InternetGetConnectedState(out int description, int reservedValue) { return WinInetConnectedState.InternetGetConnectedState(out description, reservedValue); }

        /// <summary>
        /// Returns true when the system reports a connection. The description flags are discarded.
        /// </summary>
        public static bool IsInternetAvailable()
        {
            int description;
            return InternetGetConnectedState(out description, 0);
        }

        /// <summary>
        /// When showMessageBox is false, nothing is shown on either branch.
        /// </summary>
        public static void webClientException(System.Net.WebException exp, bool showMessageBox)
        {
            if (IsInternetAvailable())
            {
                if (showMessageBox)
                    MessageBox.Show(exp.Message);
                return;
            }
            else
            {
                if (showMessageBox)
                    MessageBox.Show("Please check internet connectivity.");
            }
        }

        /// <summary>
        /// Parses the HTTP Date header in the fixed English GMT layout as universal time. Without
        /// AdjustToUniversal the result is converted to local time. There is no catch, so a network
        /// failure or a missing header throws to the caller.
        /// </summary>
        public static DateTime GetDateTime()
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create("http://www.microsoft.com");
            string _tdate;
            using (WebResponse res = req.GetResponse())
                _tdate = res.Headers["date"];
            return DateTime.ParseExact(_tdate, "ddd, dd MMM yyyy HH:mm:ss 'GMT'",
                System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat,
                System.Globalization.DateTimeStyles.AssumeUniversal);
        }

        /// <summary>
        /// Tries one public IP-echo service and asks a second one only if the first throws or
        /// returns nothing. It returns the first dotted run of four 1–3 digit groups in the reply.
        /// Any failure, including a reply with no match, yields an empty string.
        /// </summary>
        public static string GetInternetIP()
        {
            string ipAddress = "";
            try
            {
                ipAddress = new WebClient().DownloadString("http://checkip.dyndns.org/");
            }
            catch { ipAddress = ""; }
            if (ipAddress.Equals(""))
            {
                try
                {
                    ipAddress = new WebClient().DownloadString("http://icanhazip.com/");
                }
                catch { ipAddress = ""; }
            }
            if (!ipAddress.Equals(""))
            {
                try
                {
                    Regex r = new Regex(@"\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}");
                    ipAddress = r.Matches(ipAddress)[0].ToString();
                }
                catch { ipAddress = ""; }
            }
            return ipAddress;
        }
    }
}
