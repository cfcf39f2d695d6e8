// Part of the IIS stand-in (see Program.cs): the HttpWorkerRequest that hands one listener request to
// Mono's ASP.NET runtime and collects status, headers and body of its response.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace IISHost
{
    public class ListenerWorkerRequest : SimpleWorkerRequest
    {
        readonly RequestData request;
        readonly string filePath;
        readonly string pathInfo;
        readonly MemoryStream body = new MemoryStream();
        public readonly ManualResetEvent Finished = new ManualResetEvent(false);
        public readonly ResponseData Response = new ResponseData();

        public ListenerWorkerRequest(RequestData request)
            : base(request.Path.TrimStart('/'), request.Query, TextWriter.Null)
        {
            this.request = request;
            SplitPath(request.Path, out filePath, out pathInfo);
        }

        // "/ServerIIS.svc/ServerIISStatus" -> file "/ServerIIS.svc", path info "/ServerIISStatus"
        static void SplitPath(string path, out string file, out string info)
        {
            string root = HttpRuntime.AppDomainAppPath;
            int start = 1;
            while (start < path.Length)
            {
                int slash = path.IndexOf('/', start);
                if (slash < 0)
                    break;
                string head = path.Substring(0, slash);
                if (File.Exists(Path.Combine(root, head.TrimStart('/'))))
                {
                    file = head;
                    info = path.Substring(slash);
                    return;
                }
                start = slash + 1;
            }
            file = path;
            info = "";
        }

        public override string GetUriPath() { return request.Path; }
        public override string GetFilePath() { return filePath; }
        public override string GetPathInfo() { return pathInfo; }
        public override string GetRawUrl() { return request.RawUrl; }
        public override string GetQueryString() { return request.Query; }
        public override string GetHttpVerbName() { return request.Verb; }
        public override string GetHttpVersion() { return request.HttpVersion; }
        public override string GetLocalAddress() { return request.LocalAddress; }
        public override int GetLocalPort() { return request.LocalPort; }
        public override string GetRemoteAddress() { return request.RemoteAddress; }
        public override int GetRemotePort() { return request.RemotePort; }
        public override string GetServerName() { return request.LocalAddress; }

        public override string GetFilePathTranslated()
        {
            return Path.Combine(HttpRuntime.AppDomainAppPath, filePath.TrimStart('/'));
        }

        public override string GetServerVariable(string name)
        {
            switch (name)
            {
                case "HTTPS": return "off";
                case "SERVER_PROTOCOL": return request.HttpVersion;
                case "REQUEST_METHOD": return request.Verb;
                default: return "";
            }
        }

        public override string GetKnownRequestHeader(int index)
        {
            return GetUnknownRequestHeader(GetKnownRequestHeaderName(index));
        }

        public override string GetUnknownRequestHeader(string name)
        {
            List<string> values = new List<string>();
            foreach (string[] header in request.Headers)
                if (string.Equals(header[0], name, StringComparison.OrdinalIgnoreCase))
                    values.Add(header[1]);
            return values.Count == 0 ? null : string.Join(name == "Cookie" ? "; " : ",", values);
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            List<string[]> unknown = new List<string[]>();
            foreach (string[] header in request.Headers)
                if (GetKnownRequestHeaderIndex(header[0]) < 0)
                    unknown.Add(header);
            return unknown.ToArray();
        }

        public override byte[] GetPreloadedEntityBody() { return request.Body; }
        public override int GetPreloadedEntityBodyLength() { return request.Body.Length; }
        public override int GetTotalEntityBodyLength() { return request.Body.Length; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }
        public override int ReadEntityBody(byte[] buffer, int offset, int size) { return 0; }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            Response.Status = statusCode;
            Response.StatusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            Response.Headers.Add(new[] { GetKnownResponseHeaderName(index), value });
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            Response.Headers.Add(new[] { name, value });
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            body.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (FileStream file = File.OpenRead(filename))
                CopyPart(file, offset, length);
        }

        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            using (FileStream file = new FileStream(new Microsoft.Win32.SafeHandles.SafeFileHandle(handle, false), FileAccess.Read))
                CopyPart(file, offset, length);
        }

        void CopyPart(FileStream file, long offset, long length)
        {
            if (length < 0)
                length = file.Length - offset;
            file.Seek(offset, SeekOrigin.Begin);
            byte[] buffer = new byte[81920];
            while (length > 0)
            {
                int read = file.Read(buffer, 0, (int)Math.Min(buffer.Length, length));
                if (read <= 0)
                    break;
                body.Write(buffer, 0, read);
                length -= read;
            }
        }

        public override void FlushResponse(bool finalFlush)
        {
        }

        public override void EndOfRequest()
        {
            Response.Body = body.ToArray();
            Finished.Set();
        }
    }
}
