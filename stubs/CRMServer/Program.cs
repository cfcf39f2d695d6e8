// Stand-in for the CRM licence server (SetupConfig.ini CrmUrl, e.g. 127.0.0.1:8290 ->
// http://127.0.0.1:8290/license/CRMService.svc/<method>). It ALWAYS refuses: every request, a method or a file (gilt/,
// Downloads/ ...), is answered with 403 Forbidden, its status text naming what it refused (the callers' WebException
// message), with the CRM's error reply as body (Error true, no customer, no post id), and is listed on the console.
// No licence, key or registration is ever given out.
// Usage: dotnet run --project stubs/CRMServer [-- --port 8290]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace CRMServerStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port = 8290;
            for (int i = 0; i < args.Length - 1; i++) if (args[i] == "--port") port = int.Parse(args[i + 1]);
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("CRM licence server stand-in (refuses everything) listening on 127.0.0.1:" + port);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string method = context.Request.Url.AbsolutePath;
                int svc = method.IndexOf("CRMService.svc/", StringComparison.OrdinalIgnoreCase);
                method = svc < 0 ? method.Trim('/') : method.Substring(svc + "CRMService.svc/".Length).Split('/')[0];
                using (var reader = new StreamReader(context.Request.InputStream)) reader.ReadToEnd();
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " refused " + context.Request.HttpMethod + " " + method);
                string reply = "{\"Error\":true,\"Message\":\"Licence server refused " + method.Replace("\"", "") + ".\",\"CustomerId\":0,\"PostId\":0}";
                byte[] body = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = 403;
                context.Response.StatusDescription = "Licence server refused " + new string(method.Where(c => c >= ' ' && c < 127).ToArray());
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
