// Part of the IIS stand-in (see Program.cs): the object living in the site's ASP.NET domain, and the
// request/response data passed between the listener and that domain.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;

namespace IISHost
{
    public class SiteHost : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public ResponseData Process(RequestData request)
        {
            ListenerWorkerRequest worker = new ListenerWorkerRequest(request);
            // Each request runs on a thread of its own, as IIS gives it one: now and then Mono lets an abort of
            // Response.End/Redirect escape its pipeline after the request has ended, which then ends that thread only.
            bool aborted = false;
            Thread thread = new Thread(() =>
            {
                try
                {
                    HttpRuntime.ProcessRequest(worker);
                }
                catch (ThreadAbortException)
                {
                    aborted = true;
                }
            });
            thread.IsBackground = true;
            thread.Start();
            while (!worker.Finished.WaitOne(100))
                if (aborted && !thread.IsAlive)
                    throw new HttpException(500, "The request was aborted.");
            return worker.Response;
        }
    }

    [Serializable]
    public class RequestData
    {
        public string Verb;
        public string RawUrl;
        public string Path;
        public string Query;
        public string HttpVersion;
        public string[][] Headers;
        public byte[] Body;
        public string LocalAddress;
        public int LocalPort;
        public string RemoteAddress;
        public int RemotePort;

        public static RequestData From(HttpListenerRequest request)
        {
            RequestData data = new RequestData();
            data.Verb = request.HttpMethod;
            string raw = request.RawUrl;
            data.RawUrl = raw;
            int q = raw.IndexOf('?');
            data.Path = Uri.UnescapeDataString(q < 0 ? raw : raw.Substring(0, q));
            data.Query = q < 0 ? "" : raw.Substring(q + 1);
            data.HttpVersion = "HTTP/" + request.ProtocolVersion;
            List<string[]> headers = new List<string[]>();
            foreach (string name in request.Headers.AllKeys)
                // a Cookie header stays whole: HttpListener splits it at commas, which cookie values may hold
                foreach (string value in string.Equals(name, "Cookie", StringComparison.OrdinalIgnoreCase) ? new[] { request.Headers.Get(name) } : request.Headers.GetValues(name))
                    headers.Add(new[] { name, value });
            data.Headers = headers.ToArray();
            using (MemoryStream body = new MemoryStream())
            {
                if (request.HasEntityBody)
                    request.InputStream.CopyTo(body);
                data.Body = body.ToArray();
            }
            data.LocalAddress = request.LocalEndPoint.Address.ToString();
            data.LocalPort = request.LocalEndPoint.Port;
            data.RemoteAddress = request.RemoteEndPoint.Address.ToString();
            data.RemotePort = request.RemoteEndPoint.Port;
            return data;
        }
    }

    [Serializable]
    public class ResponseData
    {
        public int Status = 200;
        public string StatusDescription = "OK";
        public List<string[]> Headers = new List<string[]>();
        public byte[] Body;

        public void WriteTo(HttpListenerResponse response)
        {
            response.StatusCode = Status;
            if (!string.IsNullOrEmpty(StatusDescription))
                response.StatusDescription = StatusDescription;
            foreach (string[] header in Headers)
            {
                string name = header[0];
                if (name.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)
                    || name.Equals("Transfer-Encoding", StringComparison.OrdinalIgnoreCase)
                    || name.Equals("Connection", StringComparison.OrdinalIgnoreCase)
                    || name.Equals("Keep-Alive", StringComparison.OrdinalIgnoreCase)
                    || name.Equals("Server", StringComparison.OrdinalIgnoreCase)
                    || name.Equals("Date", StringComparison.OrdinalIgnoreCase))
                    continue;
                if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                    response.ContentType = header[1];
                else if (name.Equals("Location", StringComparison.OrdinalIgnoreCase))
                    response.RedirectLocation = header[1];
                else
                    response.Headers.Add(name, header[1]);
            }
            byte[] body = Body ?? new byte[0];
            foreach (string[] header in Headers)
                if (header[0].Equals("Transfer-Encoding", StringComparison.OrdinalIgnoreCase) && header[1].Contains("chunked"))
                    body = Dechunk(body);
            response.ContentLength64 = body.Length;
            if (body.Length > 0)
                response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        /// <summary>The body ASP.NET wrote in chunks (a Flush before the end of an HTTP/1.1 response), joined again:
        /// the listener sends it whole with its own length.</summary>
        static byte[] Dechunk(byte[] chunked)
        {
            MemoryStream plain = new MemoryStream();
            int pos = 0;
            while (pos < chunked.Length)
            {
                int eol = Array.IndexOf(chunked, (byte)'\n', pos);
                if (eol < 0)
                    break;
                string sizeLine = System.Text.Encoding.ASCII.GetString(chunked, pos, eol - pos).Trim();
                if (sizeLine.Length == 0)
                {
                    pos = eol + 1;
                    continue;
                }
                int size = Convert.ToInt32(sizeLine.Split(';')[0], 16);
                if (size == 0)
                    break;
                plain.Write(chunked, eol + 1, Math.Min(size, chunked.Length - eol - 1));
                pos = eol + 1 + size + 2;
            }
            return plain.ToArray();
        }
    }
}
