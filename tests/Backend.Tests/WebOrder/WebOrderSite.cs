extern alias weborder;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Backend.Tests.SqlServer;
using GarreDor.Common;
using GarreDor.Utilities;
using Xunit;

namespace Backend.Tests.WebOrder
{
    /// <summary>
    /// The web order site as the setup lays it out (&lt;install&gt;\WebApp\WebOrder with WebConfig.ini one folder up): a copy
    /// of 033_part/src's markup with WebOrder.dll and what it uses in bin/, served by the IIS stand-in on a free
    /// 127.0.0.1 port. WebConfig.ini points at a SQL Server stand-in of these tests' own (loaded with
    /// weborder-data.sql) and at the CRM stand-in (stubs/CRMServer), which refuses every call.
    /// </summary>
    public sealed class WebOrderSite : IDisposable
    {
        private readonly StandInServer sqlServer = new StandInServer();
        private readonly Process crmServer;
        private readonly Process iisHost;
        private readonly string installFolder;
        public readonly string SitePath;
        public readonly int Port;
        public readonly string ConnectionString;

        public WebOrderSite()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string root = StandInServer.Root;

            int sqlPort = sqlServer.Port;
            ConnectionString = sqlServer.ConnectionString();
            string data = File.ReadAllText(Path.Combine(root, "tests", "Backend.Tests", "WebOrder", "weborder-data.sql"));
            foreach (string batch in Regex.Split(data, @"^\s*GO\s*$", RegexOptions.Multiline))
            {
                if (batch.Trim().Length > 0)
                {
                    Execute(batch);
                }
            }
            Execute("insert into weborder_users (wa_id, wa_user, wa_password, wa_active, wa_allow_edit) values (1, 'admin', @pwd, 1, 0)", new SqlParameter("@pwd", CryptoGraphy.EncryptText("adminpass")));

            int crmPort = StandInServer.FreePort();
            crmServer = StandInServer.Start("dotnet", "\"" + StandInServer.BuildStub("CRMServer", "weborder-tests", "CRMServerStandIn.dll") + "\" --port " + crmPort, "listening");

            installFolder = Path.Combine(Path.GetTempPath(), "weborder-site-" + Guid.NewGuid().ToString("N"));
            SitePath = Path.Combine(installFolder, "WebOrder");
            string source = Path.Combine(root, "033_part", "src");
            foreach (string file in Directory.GetFiles(source))
            {
                if (Array.IndexOf(new[] { ".aspx", ".asmx", ".svc", ".ashx", ".master", ".ascx", ".config", ".js", ".css" }, Path.GetExtension(file).ToLower()) >= 0)
                {
                    Directory.CreateDirectory(SitePath);
                    File.Copy(file, Path.Combine(SitePath, Path.GetFileName(file)));
                }
            }
            Directory.CreateDirectory(Path.Combine(SitePath, "Log"));
            Directory.CreateDirectory(Path.Combine(SitePath, "assets", "uploadfiles"));
            Directory.CreateDirectory(Path.Combine(SitePath, "bin"));
            CopyWithReferences(typeof(weborder::WebConfigINI).Assembly.Location, bin, Path.Combine(SitePath, "bin"));
            File.WriteAllText(Path.Combine(installFolder, "WebConfig.ini"), "[WOConnection]\r\nServer=127.0.0.1\r\nInstance=\r\nPort=" + sqlPort
                + "\r\nDatabase=calleria\r\nUserId=" + CryptoGraphy.EncryptText("sa") + "\r\nPassword=" + CryptoGraphy.EncryptText("sa")
                + "\r\nConnectionTimeOut=30\r\n[WOConfig]\r\nMaintenance=0\r\nWriteLogDataCollection=0\r\nDataSyncMaxRows=500\r\n[GeneralConfig]\r\nCrmUrl=http://127.0.0.1:" + crmPort + "\r\n");

            Port = StandInServer.FreePort();
            iisHost = StandInServer.Start("mono", "\"" + Path.Combine(bin, "IISHost.exe") + "\" \"" + SitePath + "\" " + Port, "IISHost: serving");
        }

        /// <summary>WebOrder.dll and the assemblies it loads from the tests' bin folder (not the tests' other sites).</summary>
        private static void CopyWithReferences(string assembly, string bin, string target)
        {
            string copy = Path.Combine(target, Path.GetFileName(assembly));
            if (File.Exists(copy))
            {
                return;
            }
            File.Copy(assembly, copy);
            foreach (AssemblyName reference in Assembly.ReflectionOnlyLoadFrom(assembly).GetReferencedAssemblies())
            {
                foreach (string extension in new[] { ".dll", ".exe" })
                {
                    string file = Path.Combine(bin, reference.Name + extension);
                    if (File.Exists(file))
                    {
                        CopyWithReferences(file, bin, target);
                    }
                }
            }
        }

        public string ErrorLog
        {
            get
            {
                string file = Path.Combine(SitePath, "Log", "ErrorLog.txt");
                return File.Exists(file) ? File.ReadAllText(file) : "";
            }
        }

        public void Execute(string sql, params SqlParameter[] parameters)
        {
            using (SqlConnection con = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = new SqlCommand(sql, con))
            {
                cmd.Parameters.AddRange(parameters);
                con.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>Adds the header of a sales order dated today; its bill number is its sequence number.</summary>
        public void AddOrderOfToday(int seqNo, int billMode, int customer, int user, string generatedBy, string webOrderNo, decimal amount, string visitType = null)
        {
            Execute("insert into salesorder_header (soh_seqno, soh_companyid, soh_tranyear, soh_billno, soh_billdate, soh_billmode, soh_customercode, soh_userid, soh_generatedby, soh_visittype, soh_weborderno, soh_amount) "
                + "values (@seq, 1, '2026-2027', @seq, convert(date, getdate()), @mode, @customer, @user, @by, @visit, @webno, @amount)",
                new SqlParameter("@seq", seqNo), new SqlParameter("@mode", billMode), new SqlParameter("@customer", customer), new SqlParameter("@user", user),
                new SqlParameter("@by", generatedBy), new SqlParameter("@visit", (object)visitType ?? DBNull.Value), new SqlParameter("@webno", webOrderNo), new SqlParameter("@amount", amount));
        }

        public object Scalar(string sql)
        {
            using (SqlConnection con = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = new SqlCommand(sql, con))
            {
                con.Open();
                return cmd.ExecuteScalar();
            }
        }

        public Browser NewBrowser()
        {
            return new Browser("http://127.0.0.1:" + Port + "/");
        }

        public void Dispose()
        {
            foreach (Process process in new[] { iisHost, crmServer })
            {
                try
                {
                    if (!process.HasExited)
                    {
                        process.Kill();
                        process.WaitForExit(5000);
                    }
                }
                catch (Exception)
                {
                }
            }
            try { Directory.Delete(installFolder, true); } catch (Exception) { }
            sqlServer.Dispose();
        }
    }

    /// <summary>
    /// A browser of the tests: keeps the site's cookies, and posts a page's form back with its hidden fields
    /// (view state) and the fields the test fills in, as a button click does.
    /// </summary>
    public sealed class Browser
    {
        private readonly string baseUrl;
        public readonly CookieContainer Cookies = new CookieContainer();
        public string Url;
        public string Page;
        /// <summary>The headers of the last response (a download's content type and file name).</summary>
        public WebHeaderCollection Headers;
        /// <summary>A cookie the page's script wrote (e.g. the cart's JSON, which CookieContainer refuses): sent as is with
        /// the next request only (not with the redirect it is answered with).</summary>
        public string ScriptCookie;
        /// <summary>Cookies the site set with a JSON value (the cart), kept here since CookieContainer refuses them.</summary>
        public readonly Dictionary<string, string> JsonCookies = new Dictionary<string, string>();

        public Browser(string baseUrl)
        {
            this.baseUrl = baseUrl;
        }

        public string Get(string path)
        {
            return Send(path, null, (string)null);
        }

        public string Submit(string path, IDictionary<string, string> fields)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Page ?? "", "<input type=\"hidden\" (?:name=\"([^\"]+)\" id=\"[^\"]*\"|id=\"[^\"]*\" name=\"([^\"]+)\") value=\"([^\"]*)\""))
            {
                form[m.Groups[1].Value + m.Groups[2].Value] = WebUtility.HtmlDecode(m.Groups[3].Value);
            }
            foreach (KeyValuePair<string, string> field in fields)
            {
                form[field.Key] = field.Value;
            }
            StringBuilder body = new StringBuilder();
            foreach (KeyValuePair<string, string> field in form)
            {
                body.Append(body.Length == 0 ? "" : "&").Append(Uri.EscapeDataString(field.Key)).Append('=').Append(Uri.EscapeDataString(field.Value ?? ""));
            }
            return Send(path, "application/x-www-form-urlencoded", body.ToString());
        }

        /// <summary>Posts the page's form back with a file in a FileUpload field (multipart/form-data).</summary>
        public string SubmitFile(string path, IDictionary<string, string> fields, string fileField, string fileName, string fileText)
        {
            return SubmitFile(path, fields, fileField, fileName, Encoding.UTF8.GetBytes(fileText));
        }

        /// <summary>Posts the page's form back with a file of these bytes in a FileUpload field.</summary>
        public string SubmitFile(string path, IDictionary<string, string> fields, string fileField, string fileName, byte[] fileBytes)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Page ?? "", "<input type=\"hidden\" (?:name=\"([^\"]+)\" id=\"[^\"]*\"|id=\"[^\"]*\" name=\"([^\"]+)\") value=\"([^\"]*)\""))
            {
                form[m.Groups[1].Value + m.Groups[2].Value] = WebUtility.HtmlDecode(m.Groups[3].Value);
            }
            foreach (KeyValuePair<string, string> field in fields)
            {
                form[field.Key] = field.Value;
            }
            string boundary = "----weborder" + Guid.NewGuid().ToString("N");
            StringBuilder body = new StringBuilder();
            foreach (KeyValuePair<string, string> field in form)
            {
                body.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + field.Key + "\"\r\n\r\n" + field.Value + "\r\n");
            }
            body.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fileField + "\"; filename=\"" + fileName + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
            MemoryStream bytes = new MemoryStream();
            byte[] head = Encoding.UTF8.GetBytes(body.ToString());
            bytes.Write(head, 0, head.Length);
            bytes.Write(fileBytes, 0, fileBytes.Length);
            byte[] end = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
            bytes.Write(end, 0, end.Length);
            return Send(path, "multipart/form-data; boundary=" + boundary, bytes.ToArray());
        }

        /// <summary>JSON POST to a web method (.asmx or page method), as the pages' scripts call them.</summary>
        public string PostJson(string path, string json)
        {
            return Send(path, "application/json; charset=utf-8", json);
        }

        public string Send(string path, string contentType, string body)
        {
            return Send(path, contentType, body == null ? null : Encoding.UTF8.GetBytes(body));
        }

        public string Send(string path, string contentType, byte[] body)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(baseUrl + path);
            request.CookieContainer = Cookies;
            request.Timeout = 120000;
            // redirects followed here, so that a JSON cookie set with one (the cart) is kept
            request.AllowAutoRedirect = false;
            if (ScriptCookie != null || JsonCookies.Count > 0)
            {
                request.CookieContainer = null;
                List<string> cookies = new List<string> { Cookies.GetCookieHeader(request.RequestUri) };
                foreach (KeyValuePair<string, string> cookie in JsonCookies)
                {
                    cookies.Add(cookie.Key + "=" + cookie.Value);
                }
                if (ScriptCookie != null)
                {
                    cookies.Add(ScriptCookie);
                }
                request.Headers[HttpRequestHeader.Cookie] = string.Join("; ", cookies);
                ScriptCookie = null;
            }
            if (body != null)
            {
                request.Method = "POST";
                request.ContentType = contentType;
                using (Stream s = request.GetRequestStream())
                {
                    s.Write(body, 0, body.Length);
                }
            }
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                response = (HttpWebResponse)ex.Response;
            }
            foreach (Match m in Regex.Matches(response.Headers["Set-Cookie"] ?? "", @"(?:^|,\s*)([\w.]+)=(\[[^\]]*\]|[^;,]*)"))
            {
                string name = m.Groups[1].Value, value = m.Groups[2].Value;
                if (value.StartsWith("["))
                {
                    JsonCookies[name] = value;
                }
                else if (request.CookieContainer == null && Array.IndexOf(new[] { "path", "expires", "domain", "max-age" }, name.ToLower()) < 0)
                {
                    Cookies.Add(new Cookie(name, value, "/", request.RequestUri.Host));
                }
            }
            Headers = response.Headers;
            int status = (int)response.StatusCode;
            string location = response.Headers["Location"];
            if (!request.AllowAutoRedirect && status >= 301 && status <= 303 && location != null)
            {
                response.Close();
                return Send(new Uri(request.RequestUri, location).PathAndQuery.TrimStart('/'), null, (string)null);
            }
            using (response)
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                Url = response.ResponseUri.AbsolutePath.TrimStart('/');
                string text = reader.ReadToEnd();
                if (body == null || contentType.StartsWith("application/x-www") || contentType.StartsWith("multipart"))
                {
                    Page = text;
                }
                return text;
            }
        }

        /// <summary>The text of the element with this id (a label's span).</summary>
        public string Text(string id)
        {
            Match m = Regex.Match(Page ?? "", "id=\"" + id + "\"[^>]*>([^<]*)<");
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        public void LogIn(string customerType, string user, string password)
        {
            Get("login.aspx");
            Submit("login.aspx", new Dictionary<string, string> { { "ddlcustomertype", customerType }, { "txtusername", user }, { "txtpassword", password }, { "btnlogin", "Login" } });
        }

        /// <summary>Logs in to the admin panel as the site's admin user.</summary>
        public void AdminLogIn()
        {
            Get("login.aspx");
            Submit("login.aspx", new Dictionary<string, string> { { "hfheading", "Admin" }, { "txtadminpanelusername", "admin" }, { "txtadminpanelpassword", "adminpass" }, { "btnadminlogin", "Login" } });
        }
    }

    [CollectionDefinition("WebOrder site")]
    public class WebOrderSiteCollection : ICollectionFixture<WebOrderSite>
    {
    }
}
