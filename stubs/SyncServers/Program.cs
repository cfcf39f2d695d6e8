// Host of the sync services' outside servers, each on its own 127.0.0.1 port (HttpListener):
//   --hq <port>        the HQ server of the HQ-outlet sync (HQServer.cs)            default 8291
//   --hq-interval <h:m:s>  the sync interval the HQ server gives its outlets       default 00:00:30
//   --hq-max-rows <n>      the rows per batch the HQ server gives its outlets      default 1000
//   --biznsnow <port>  the BiznsNow dashboard server (BiznsNowServer.cs)             default 9294
//   --orders <port>    a third-party order API (OrderApiServer.cs)                    default 8292
// A port of 0 leaves that server out. Each request is listed on the console.
// Usage: dotnet run --project stubs/SyncServers [-- --hq 8291 --biznsnow 9294 --orders 8292 --hq-interval 00:00:30 --hq-max-rows 1000]
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace SyncServersStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            int hq = Port(args, "--hq", 8291), biznsNow = Port(args, "--biznsnow", 9294), orders = Port(args, "--orders", 8292);
            if (hq > 0) Serve(hq, new HQServer("http://127.0.0.1:" + hq, TimeSpan.Parse(Option(args, "--hq-interval", "00:00:30")), int.Parse(Option(args, "--hq-max-rows", "1000"))).Handle, "HQ server (HQSService.svc)");
            if (biznsNow > 0) Serve(biznsNow, new BiznsNowServer().Handle, "BiznsNow (Service.svc)");
            if (orders > 0) Serve(orders, new OrderApiServer().Handle, "third-party order API (/api/orders)");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        static int Port(string[] args, string name, int def) => int.Parse(Option(args, name, def.ToString()));

        static string Option(string[] args, string name, string def)
        {
            for (int i = 0; i < args.Length - 1; i++) if (args[i] == name) return args[i + 1];
            return def;
        }

        /// <summary>Answers each request with handler(method, path segments, body) -> JSON text.</summary>
        static void Serve(int port, Func<string, string[], string, string> handler, string name)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine(name + " stand-in listening on 127.0.0.1:" + port);
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream)) body = reader.ReadToEnd();
                    string[] path = WebUtility.UrlDecode(context.Request.Url.AbsolutePath).Trim('/').Split('/');
                    string reply;
                    int status = 200;
                    lock (handler)
                    {
                        try { reply = handler(context.Request.HttpMethod, path, body); }
                        catch (Exception e) { reply = "{\"error\":\"" + e.Message.Replace("\"", "'") + "\"}"; status = 400; }
                    }
                    Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + name + " " + context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " -> " + status);
                    byte[] bytes = Encoding.UTF8.GetBytes(reply);
                    context.Response.StatusCode = status;
                    context.Response.ContentType = "application/json";
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }
    }
}
