/*
 * Sends HTTP requests and returns the response body as a string. RequestPost and WebAPIRequest use
 * HttpWebRequest over HTTP/1.0 with keep-alive off and no timeout, and WebAPIRequest also builds
 * the URL from an argument and takes the method from the caller. RequestGet uses WebClient and
 * chooses GET or POST by whether there is body text. In all three, a Content-type header from the
 * caller wins; otherwise the contentType value picks one. For XML, ampersands and apostrophes in
 * the body are escaped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;

namespace Calleria.DataSync
{
    static class WebRequestProcess
    {
        /// <summary>
        /// Decides the default content type when the caller sends none, and whether the body gets
        /// XML escaping.
        /// </summary>
        public enum contentType
        {
            Json, XML, TextPlain
        };

        public enum RequestMethod
        {
            /// <summary>
            /// Only Post maps to POST in WebAPIRequest; any other value sends GET.
            /// </summary>
            Post = 1, Get = 2,
        };

        public static string RequestPost(contentType conType, string url, string postData, List<Tuple<string, string>> RequestHeaders)
        {
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);

            webRequest.ProtocolVersion = HttpVersion.Version10;
            // The connection limit is set on the ServicePoint, which is shared by requests to the
            // same host, so it applies to those requests too.
            webRequest.ServicePoint.ConnectionLimit = 500;
            // A value of -1 means the request and each read or write wait without limit.
            webRequest.Timeout = -1;
            webRequest.ReadWriteTimeout = -1;
            webRequest.KeepAlive = false;

            bool isContentTypeAdded = false;
            if (RequestHeaders != null)
            {
                foreach (Tuple<string, string> tpl in RequestHeaders)
                {
                    // The Content-type header name is matched after trimming and in any letter
                    // case.
                    if (tpl.Item1.Trim().ToLower().Equals("Content-type".ToLower()))
                    { isContentTypeAdded = true; webRequest.ContentType = tpl.Item2; }
                    // Headers.Add throws for restricted headers such as Content-Type on
                    // HttpWebRequest, so Content-type is set through the ContentType property
                    // instead.
                    else webRequest.Headers.Add(tpl.Item1, tpl.Item2);
                }
            }
            if (!isContentTypeAdded)
            {
                if (conType == contentType.Json)
                {
                    webRequest.ContentType = "application/json";
                    webRequest.MediaType = "application/json";
                }
                else if (conType == contentType.XML)
                {
                    webRequest.ContentType = "application/xml";
                    webRequest.MediaType = "application/xml";
                }
                else if (conType == contentType.TextPlain)
                {
                    webRequest.ContentType = "text/plain";
                    webRequest.MediaType = "text/plain";
                }
            }

            if (conType == contentType.XML)
            {
                // Ampersands are escaped before apostrophes, so "&apos;" is not escaped again.
                // Changing this order changes the output.
                postData = postData.Replace("&", "&amp;");
                postData = postData.Replace("'", "&apos;");
            }

            // With a blank body no body is written, and the method stays at HttpWebRequest's
            // default of GET.
            if (postData.Trim().Length > 0)
            {
                webRequest.Method = "POST";

                // StreamWriter writes the body as UTF-8 by default.
                using (StreamWriter sw = new StreamWriter(webRequest.GetRequestStream()))
                {
                    sw.Write(postData);
                    sw.Flush();
                    sw.Close();
                }
            }

            string r = "";
            // An error status ends the call with a WebException instead of returning that
            // response's body.
            HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse();
            using (StreamReader sr = new StreamReader(response.GetResponseStream()))
            {
                r = sr.ReadToEnd();
            }

            return r;
        }

        public static string WebAPIRequest(WebRequestProcess.contentType conType, string url, string urlArgumentValue, WebRequestProcess.RequestMethod requestMethod, string postData = "", List<Tuple<string, string>> RequestHeaders = null)
        {
            if (urlArgumentValue.Trim().Length > 0)
            {
                // A URL containing .svc takes the argument as a path segment, with / added when
                // the URL does not end with one, so Service.svc with Items/5 gives
                // Service.svc/Items/5. Any other URL takes it as a query string, with ? added only
                // when none is present, so api/items with id=5 gives api/items?id=5. A caller
                // appending to an existing query supplies its own &, and line breaks in the
                // argument are removed.
                if (url.Trim().ToLower().Contains(".svc"))
                {
                    if (url.Trim().Substring(url.Trim().Length - 1, 1).Equals("/"))
                    {
                        url = url + urlArgumentValue.Replace("\n", "");
                    }
                    else { url = url + "/" + urlArgumentValue.Replace("\n", ""); }
                }
                else
                {
                    if (url.Trim().Contains("?")) { url = url + urlArgumentValue.Replace("\n", ""); }
                    else { url = url + "?" + urlArgumentValue.Replace("\n", ""); }
                }
            }

            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);

            webRequest.ProtocolVersion = HttpVersion.Version10;
            webRequest.ServicePoint.ConnectionLimit = 500;
            webRequest.Timeout = -1;
            webRequest.ReadWriteTimeout = -1;
            webRequest.KeepAlive = false;

            bool isContentTypeAdded = false;
            if (RequestHeaders != null)
            {
                foreach (Tuple<string, string> tpl in RequestHeaders)
                {
                    if (tpl.Item1.Trim().ToLower().Equals("Content-type".ToLower()))
                    { isContentTypeAdded = true; webRequest.ContentType = tpl.Item2; }
                    else webRequest.Headers.Add(tpl.Item1, tpl.Item2);
                }
            }
            if (!isContentTypeAdded)
            {
                if (conType == contentType.Json)
                {
                    webRequest.ContentType = "application/json";
                    webRequest.MediaType = "application/json";
                }
                else if (conType == contentType.XML)
                {
                    webRequest.ContentType = "application/xml";
                    webRequest.MediaType = "application/xml";
                }
                else if (conType == contentType.TextPlain)
                {
                    webRequest.ContentType = "text/plain";
                    webRequest.MediaType = "text/plain";
                }
            }

            if (conType == contentType.XML)
            {
                postData = postData.Replace("&", "&amp;");
                postData = postData.Replace("'", "&apos;");
            }

            // The method is set before the body is written; body text together with Get makes
            // GetRequestStream throw, since a GET request cannot carry a body.
            webRequest.Method = requestMethod.Equals(RequestMethod.Post) ? "POST" : "GET";

            if (postData.Trim().Length > 0)
            {
                using (StreamWriter sw = new StreamWriter(webRequest.GetRequestStream()))
                {
                    sw.Write(postData);
                    sw.Flush();
                    sw.Close();
                }
            }

            string r = "";
            HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse();
            using (StreamReader sr = new StreamReader(response.GetResponseStream()))
            {
                r = sr.ReadToEnd();
            }

            return r;
        }

        public static string RequestGet(contentType conType, string url, string argumentData, string postContent, List<Tuple<string, string>> RequestHeaders)
        {

            WebClient wClient = new WebClient();

            bool isContentTypeAdded = false;
            if (RequestHeaders != null)
            {
                foreach (Tuple<string, string> tpl in RequestHeaders)
                {
                    if (tpl.Item1.Trim().ToLower().Equals("Content-type".ToLower()))
                    { isContentTypeAdded = true; }
                    // Every caller header, Content-type included, goes into WebClient's header
                    // collection; a caller's Content-type only stops the default below from being
                    // set.
                    wClient.Headers[tpl.Item1] = tpl.Item2;
                }
            }

            if (!isContentTypeAdded)
            {
                if (conType == contentType.Json)
                {
                    // The defaults here also name UTF-8 as the charset.
                    wClient.Headers["Content-type"] = "application/json;charset=UTF-8";
                }
                else if (conType == contentType.XML)
                {
                    wClient.Headers["Content-type"] = "application/xml;charset=UTF-8";
                }
                else if (conType == contentType.TextPlain)
                {
                    wClient.Headers["Content-type"] = "text/plain;charset=UTF-8";
                }
            }

            if (conType == contentType.XML)
            {
                postContent = postContent.Replace("&", "&amp;");
                postContent = postContent.Replace("'", "&apos;");
            }

            // The argument always goes into the query string, with ? added only when the URL has
            // none.
            if (argumentData.Trim().Length > 0)
            {
                if (url.Trim().Contains("?")) { url = url + argumentData.Replace("\n", ""); }
                else
                { url = url + "?" + argumentData.Replace("\n", ""); }
            }

            string r = "";
            // Body text sends a POST through UploadString, and with no body the call is a plain
            // GET download; argumentData and postContent must both be non-null.
            if (postContent.Length > 0)
            {
                r = wClient.UploadString(url, "Post", postContent);
            }
            else
            {
                r = wClient.DownloadString(url.ToString());
            }

            wClient.Dispose();
            return r;


        }
    }
}
