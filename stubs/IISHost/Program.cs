// Stands in for IIS (the site the setup creates, e.g. VServerIIS on port 9293): an HttpListener on
// 127.0.0.1:<port> in front of Mono's own System.Web hosting for one site folder. Serves .aspx, .asmx, .svc,
// .ashx and static files; passes method, path, query, headers, cookies and bodies both ways.
// Usage: mono IISHost.exe <sitefolder> <port>
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Web.Hosting;

namespace IISHost
{
    public static class Program
    {
        static string sitePath;
        static SiteHost host;
        static readonly object hostLock = new object();

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: mono IISHost.exe <sitefolder> <port>");
                return 1;
            }
            sitePath = Path.GetFullPath(args[0]).TrimEnd('/') + "/";
            int port = int.Parse(args[1]);

            // ApplicationHost loads the host type in the site's own domain, which probes the site's bin/.
            string bin = Path.Combine(sitePath, "bin");
            Directory.CreateDirectory(bin);
            string self = typeof(Program).Assembly.Location;
            string copy = Path.Combine(bin, Path.GetFileName(self));
            if (!File.Exists(copy) || File.ReadAllBytes(copy).Length != new FileInfo(self).Length
                || File.GetLastWriteTimeUtc(copy) < File.GetLastWriteTimeUtc(self))
                File.Copy(self, copy, true);

            GetHost();

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("IISHost: serving " + sitePath + " on http://127.0.0.1:" + port + "/");

            while (listener.IsListening)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(delegate { Serve(context); });
            }
            return 0;
        }

        static SiteHost GetHost()
        {
            lock (hostLock)
            {
                if (host == null)
                    host = (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/", sitePath);
                return host;
            }
        }

        static void Serve(HttpListenerContext context)
        {
            try
            {
                RequestData request = RequestData.From(context.Request);
                ResponseData response;
                try
                {
                    response = GetHost().Process(request);
                }
                catch (AppDomainUnloadedException)
                {
                    // ASP.NET recycles the site's domain when bin/ or web.config change: start it again.
                    lock (hostLock) host = null;
                    response = GetHost().Process(request);
                }
                response.WriteTo(context.Response);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("IISHost: " + ex);
                try
                {
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
