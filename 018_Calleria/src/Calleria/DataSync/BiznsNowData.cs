/*
 * Sends one request to the BiznsNow service and returns the response body as text. HttpRequest
 * first checks the three settings through SettingValidate. It then builds the endpoint URL from
 * the host, an optional port from BiznsNowDatasyncIni and the API name chosen by the enum. It
 * posts JSON, or sends a plain request when there is no body. Any failure, including a failed
 * validation, is rethrown with the request URL built so far attached, which is empty if validation
 * failed.
 */
using System;
using System.Linq;
using System.Net;
using System.IO;
using Calleria.Tools.Common;

namespace Calleria.DataSync
{
    public static class BiznsNowData
    {
        public static readonly string BiznsnowCalleriaUrl = "portal.example";
        public static void SettingValidate(string bsn_active,string bsn_url_id, string bsn_url)
        {
            // bsn_active must be exactly "True"; string equality here is case-sensitive, so "true"
            // is rejected.
            if (!bsn_active.Equals("True"))
            {
                throw new Exception("Not activate.");
            }
            // The id is checked as a substring of "1,2,3", so "1", "2" and "3" pass.
            if (!"1,2,3".Contains(bsn_url_id))
            {
                throw new Exception("Invalid URL ID.");
            }
            if (bsn_url.Trim().Equals(""))
            {
                throw new Exception("Invalid URL.");
            }
        }

        public static string HttpRequest(string bsn_active, string bsn_url_id, string bsn_url, BiznsNowAPIServiceURI URI, string postData)
        {
            string strData = "";
            string requestPostUrl = "";
            try
            {
                SettingValidate(bsn_active, bsn_url_id, bsn_url);
                string serviceType = "http://"+ bsn_url + (bsn_url_id.Equals("1") ? ":" + BiznsNowDatasyncIni.getBiznsNowPort() : "") + "/Service.svc/";
                string serviceApiName = "";

                if (URI == BiznsNowAPIServiceURI.Registration)
                {
                    serviceApiName = "Registration";
                }
                else if (URI == BiznsNowAPIServiceURI.CompanyMaster)
                {
                    serviceApiName = "CompanyMaster";
                }
                else if (URI == BiznsNowAPIServiceURI.DashboardData)
                {
                    serviceApiName = "DashboardData";
                }
                else if (URI == BiznsNowAPIServiceURI.DashboardClearData)
                {
                    serviceApiName = "DashboardClearData";
                }
                else if (URI == BiznsNowAPIServiceURI.BiznsNowSetting)
                {
                    serviceApiName = "BiznsNowSetting";
                }
                else 
                {
                    // Only the five listed enum values map to an API name; any other value stops
                    // the call before a connection is made.
                    throw new Exception("API Service Contract Empty");
                }
                requestPostUrl = serviceType + serviceApiName; 

                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(requestPostUrl);

                // Requests use HTTP 1.0 without keep-alive, and a fresh connection group name per
                // call keeps each request off pooled connections. Timeouts of -1 mean the call
                // waits with no time limit.
                webRequest.ProtocolVersion = HttpVersion.Version10;

                webRequest.ServicePoint.ConnectionLimit = 500;
                webRequest.Timeout = -1;
                webRequest.ReadWriteTimeout = -1;
                webRequest.KeepAlive = false;
                //Set the Connection Group Name 
                webRequest.ConnectionGroupName = Guid.NewGuid().ToString();
                // With a blank postData no body is written and the request keeps the default GET
                // method; otherwise the body is sent as JSON with POST.
                if (postData.Trim().Length > 0)
                {
                    webRequest.Headers.Add("UserAgent", "Pentia; MSI");
                    // Set values for the request back
                    webRequest.ContentType = "application/json";
                    webRequest.MediaType = "application/json";
                    webRequest.Method = "POST";
                    using (StreamWriter swPost = new StreamWriter(webRequest.GetRequestStream()))
                    {
                        swPost.Write(postData);
                        swPost.Flush();
                        swPost.Close();
                    }
                }
                HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
                using (StreamReader sr = new StreamReader(webResponse.GetResponseStream()))
                {
                    strData = sr.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Request URL :" + requestPostUrl + Environment.NewLine + ExceptionTrace.Trace(ex));
            }
            return strData;
        }
        
    }
}
