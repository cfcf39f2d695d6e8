using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace Calleria.DataSync
{
    static class WebRequestProcess
    {
        public enum contentType { Json, XML, TextPlain };
        public enum RequestMethod { Post = 1, Get = 2 };

        /* 
         * Args -
         * conType - Content Type of Request
         * url - Request URL
         * postData - Post Data for Request
         * RequestHeaders - Pass Request Header details as Tuple<string,string> //header name , value 
        */
        public static string RequestPost(contentType conType, string url, string postData, List<Tuple<string, string>> RequestHeaders){

            // HTTP/1.0 with KeepAlive off opens a fresh connection per call. Timeout of -1 means
            // infinite, so an unresponsive server blocks the calling thread indefinitely.
            var webrequest = (HttpWebRequest)WebRequest.Create(url);
            webrequest.ProtocolVersion = HttpVersion.Version10;
            webrequest.ServicePoint.ConnectionLimit = 500;
            webrequest.Timeout = -1;
            webrequest.ReadWriteTimeout = -1;
            webrequest.KeepAlive = false;

            bool contentTypeSpecified = false;
            
            if(RequestHeaders != null){
                foreach(Tuple<string,string> headVal in RequestHeaders){
                    
                    // Comparison is case-insensitive and trimmed, so any spelling of Content-Type
                    // counts and suppresses the default content type below.
                    if(headVal.Item1.Trim().ToLower().Equals("Content-type".ToLower())){
                        contentTypeSpecified = true;
                        webrequest.ContentType = headVal.Item2;
                    }

                    // Headers.Add throws ArgumentException for restricted headers such as
                    // Content-Type on HttpWebRequest, so Content-type is set through the
                    // ContentType property instead.
                    else webrequest.Headers.Add(headVal.Item1, headVal.Item2);
                }
            }
               
            if(!contentTypeSpecified){
                if(conType == contentType.Json){
                    webrequest.ContentType = "application/json";
                    webrequest.MediaType = "application/json";
                }else if(conType == contentType.XML){
                    webrequest.ContentType = "application/xml";
                    webrequest.MediaType = "application/xml";
                }else if(conType == contentType.TextPlain){
                    webrequest.ContentType = "text/plain";
                    webrequest.MediaType = "text/plain";
                }
            }

            // Only & and ' are replaced, and this runs on the whole body, so markup characters
            // like < and > pass through. Already-escaped entities get escaped again: "&amp;"
            // becomes "&amp;amp;".
            if (conType == contentType.XML) {
                postData = postData.Replace("&", "&amp;");
                postData = postData.Replace("'", "&apos;");
            }

            // With a blank body the method stays at its default GET and nothing is written. A null
            // postData throws NullReferenceException here.
            if (postData.Trim().Length > 0) {
                webrequest.Method = "POST";

                using (StreamWriter streamWriter = new StreamWriter(webrequest.GetRequestStream()))
                {
                    streamWriter.Write(postData);
                    streamWriter.Flush();
                    streamWriter.Close();
                }
            }
            
            String responseData = "";
            
            // A non-2xx status makes GetResponse throw WebException. The response object itself is
            // never disposed; only its stream is closed by the reader.
            HttpWebResponse response = (HttpWebResponse)webrequest.GetResponse();
            
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                responseData = reader.ReadToEnd();
            }
            
            return responseData;
        }

        /// <summary>
        /// Like RequestPost, but the HTTP method is chosen explicitly and urlArgumentValue is
        /// appended to the URL. Newlines are stripped from the argument, which is not otherwise
        /// URL-encoded.
        /// </summary>
        public static string WebAPIRequest(contentType conType, string url, string urlArgumentValue, RequestMethod requestMethod, string postData, List<Tuple<string, string>> RequestHeaders)
        {
            if (urlArgumentValue.Trim().Length > 0)
            {
                // For a URL containing ".svc", the argument is appended as a path segment, adding
                // "/" only if missing, e.g. "x.svc/Get" + "5" gives "x.svc/Get/5". Otherwise it
                // goes after "?", or straight on if a "?" already exists, so the caller must
                // supply any leading "&".
                if (url.Trim().ToLower().Contains(".svc"))
                {
                    // Trailing-slash test uses the trimmed URL, but the concatenation uses the
                    // untrimmed one, so trailing spaces stay in the result.
                    if (url.Trim().Substring(url.Trim().Length - 1, 1).Equals("/"))
                    {
                        url = url + urlArgumentValue.Replace("\n","");
                    }
                    else
                    {
                        url = url + "/" + urlArgumentValue.Replace("\n", "");
                    }
                }
                else  
                {
                    if (url.Trim().Contains("?"))
                    {
                        url = url + urlArgumentValue.Replace("\n", "");
                    }
                    else
                    {
                        url = url + "?" + urlArgumentValue.Replace("\n", "");
                    }
                }
            }

            var webrequest = (HttpWebRequest)WebRequest.Create(url);
            webrequest.ProtocolVersion = HttpVersion.Version10;
            webrequest.ServicePoint.ConnectionLimit = 500;
            webrequest.Timeout = -1;
            webrequest.ReadWriteTimeout = -1;
            webrequest.KeepAlive = false;

            bool contentTypeSpecified = false;

            if (RequestHeaders != null)
            {
                foreach (Tuple<string, string> headVal in RequestHeaders)
                {

                    if (headVal.Item1.Trim().ToLower().Equals("Content-type".ToLower()))
                    {
                        contentTypeSpecified = true;
                        webrequest.ContentType = headVal.Item2;
                    }
                    else webrequest.Headers.Add(headVal.Item1, headVal.Item2);
                }
            }

            if (!contentTypeSpecified)
            {
                if (conType == contentType.Json)
                {
                    webrequest.ContentType = "application/json";
                    webrequest.MediaType = "application/json";
                }
                else if (conType == contentType.XML)
                {
                    webrequest.ContentType = "application/xml";
                    webrequest.MediaType = "application/xml";
                }
                else if (conType == contentType.TextPlain)
                {
                    webrequest.ContentType = "text/plain";
                    webrequest.MediaType = "text/plain";
                }
            }

            if (conType == contentType.XML)
            {
                postData = postData.Replace("&", "&amp;");
                postData = postData.Replace("'", "&apos;");
            }

            webrequest.Method = (requestMethod == RequestMethod.Post ? "POST" : "GET");
                
            // Writing a body while Method is GET makes GetRequestStream throw
            // ProtocolViolationException, so GET callers must pass an empty postData.
            if (postData.Trim().Length > 0)
            {
                using (StreamWriter streamWriter = new StreamWriter(webrequest.GetRequestStream()))
                {
                    streamWriter.Write(postData);
                    streamWriter.Flush();
                    streamWriter.Close();
                }
            }

            String responseData = "";

            HttpWebResponse response = (HttpWebResponse)webrequest.GetResponse();

            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                responseData = reader.ReadToEnd();
            }

            return responseData;
        }

        /* 
         * Args -
         * conType - Content Type of Request
         * url - Request URL
         * argumentData - Query string appended to the URL
         * postContent - Post Data for Request; when empty a GET is made
         * RequestHeaders - Pass Request Header details as Tuple<string,string> //header name , value 
        */ 
        public static string RequestGet(contentType conType, string url, string argumentData, string postContent, List<Tuple<string, string>> RequestHeaders)
        {
            // Uses WebClient, so default timeouts apply, unlike the infinite ones in the methods
            // above.
            WebClient webrequest = new WebClient();

            bool contentTypeSpecified = false;

            if(RequestHeaders != null){
                foreach(Tuple<string,string> headVal in RequestHeaders){
                    
                    if(headVal.Item1.Trim().ToLower().Equals("Content-type".ToLower())){
                        contentTypeSpecified = true;
                    }

                    // The indexer replaces an earlier value for the same name instead of adding a
                    // second one.
                    webrequest.Headers[headVal.Item1] = headVal.Item2;
                }
            }
               
            if(!contentTypeSpecified){
                if(conType == contentType.Json){
                    // Unlike the other methods, the default content type here includes
                    // charset=UTF-8.
                    webrequest.Headers["Content-type"] = "application/json;charset=UTF-8";
                }else if(conType == contentType.XML){
                    webrequest.Headers["Content-type"] = "application/xml;charset=UTF-8";
                }else if(conType == contentType.TextPlain){
                    webrequest.Headers["Content-type"] = "text/plain;charset=UTF-8";
                }
            }
            
            if (conType == contentType.XML) {
                postContent = postContent.Replace("&", "&amp;");
                postContent = postContent.Replace("'", "&apos;");
            }

            // Appended only after "?" or directly after an existing query; never as a path
            // segment, even for .svc URLs.
            if (argumentData.Trim().Length > 0)
            {
                if (url.Trim().Contains("?"))
                {
                    url = url + argumentData.Replace("\n","");
                }
                else
                {
                    url = url + "?" + argumentData.Replace("\n", "");
                }
            }

            String responseData = "";

            // Length is not trimmed here, so a whitespace-only body still triggers an upload,
            // unlike the other two methods.
            if (postContent.Length > 0)
            {
                responseData = webrequest.UploadString(url, "Post", postContent); 
            }
            else
            {
                responseData = webrequest.DownloadString(url.ToString());            
            }

            // Not reached if the request throws, because there is no using block or finally.
            webrequest.Dispose();

            return responseData;
        }
    }
}
