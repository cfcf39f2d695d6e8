// Stand-in for the SMTP server the suite mails through (System.Net.Mail.SmtpClient: alert mails, bill e-mail, the
// query editor's audit mail) on 127.0.0.1. Speaks the SMTP the client sends: HELO/EHLO, AUTH LOGIN/PLAIN (any sign-in
// is accepted), MAIL FROM, RCPT TO, DATA, RSET, NOOP, QUIT. Each message it is sent is written, as received, to
// <folder>/<time>-<n>.eml with the envelope in front (x-sender / x-receiver lines, as the IIS SMTP drop folder does).
// Usage: dotnet run --project stubs/Smtp [-- --port 25 --folder <folder>]   (default folder: ./mail)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SmtpStandIn
{
    static class Program
    {
        static string folder;
        static int messageCount;

        static int Main(string[] args)
        {
            int port = 25;
            folder = Path.GetFullPath("mail");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") { port = int.Parse(args[i + 1]); }
                else if (args[i] == "--folder") { folder = Path.GetFullPath(args[i + 1]); }
            }
            Directory.CreateDirectory(folder);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SMTP stand-in listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + ", mail to " + folder);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Session(client)) { IsBackground = true }.Start();
            }
        }

        static void Session(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            using (StreamReader reader = new StreamReader(stream, Encoding.ASCII))
            using (StreamWriter writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                string from = null;
                List<string> to = new List<string>();
                writer.WriteLine("220 127.0.0.1 SMTP stand-in ready");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string command = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                    if (command == "EHLO")
                    {
                        writer.WriteLine("250-127.0.0.1");
                        writer.WriteLine("250-AUTH LOGIN PLAIN");
                        writer.WriteLine("250 8BITMIME");
                    }
                    else if (command == "HELO")
                    {
                        writer.WriteLine("250 127.0.0.1");
                    }
                    else if (command == "AUTH")
                    {
                        string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length > 1 && parts[1].ToUpperInvariant() == "LOGIN")
                        {
                            // user name, then password, each asked in base64 ("Username:", "Password:")
                            if (parts.Length < 3)
                            {
                                writer.WriteLine("334 VXNlcm5hbWU6");
                                reader.ReadLine();
                            }
                            writer.WriteLine("334 UGFzc3dvcmQ6");
                            reader.ReadLine();
                        }
                        else if (parts.Length == 2)
                        {
                            writer.WriteLine("334 ");
                            reader.ReadLine();
                        }
                        writer.WriteLine("235 Authentication successful");
                    }
                    else if (command == "MAIL")
                    {
                        from = Address(line);
                        to.Clear();
                        writer.WriteLine("250 OK");
                    }
                    else if (command == "RCPT")
                    {
                        if (from == null)
                        {
                            writer.WriteLine("503 Need MAIL command");
                        }
                        else
                        {
                            to.Add(Address(line));
                            writer.WriteLine("250 OK");
                        }
                    }
                    else if (command == "DATA")
                    {
                        if (to.Count == 0)
                        {
                            writer.WriteLine("503 Need RCPT command");
                            continue;
                        }
                        writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                        StringBuilder message = new StringBuilder();
                        while ((line = reader.ReadLine()) != null && line != ".")
                        {
                            // a leading dot of a data line is doubled by the client (dot-stuffing)
                            message.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                        }
                        Save(from, to, message.ToString());
                        from = null;
                        to.Clear();
                        writer.WriteLine("250 OK: queued");
                    }
                    else if (command == "RSET")
                    {
                        from = null;
                        to.Clear();
                        writer.WriteLine("250 OK");
                    }
                    else if (command == "NOOP")
                    {
                        writer.WriteLine("250 OK");
                    }
                    else if (command == "QUIT")
                    {
                        writer.WriteLine("221 Bye");
                        return;
                    }
                    else
                    {
                        writer.WriteLine("502 Command not implemented");
                    }
                }
            }
        }

        // "MAIL FROM:<a@b>" -> "a@b"
        static string Address(string line)
        {
            string value = line.Substring(line.IndexOf(':') + 1).Trim();
            int space = value.IndexOf('>');
            if (space >= 0) { value = value.Substring(0, space + 1); }
            return value.Trim('<', '>', ' ');
        }

        static void Save(string from, List<string> to, string message)
        {
            StringBuilder file = new StringBuilder();
            file.Append("x-sender: ").Append(from).Append("\r\n");
            foreach (string receiver in to)
            {
                file.Append("x-receiver: ").Append(receiver).Append("\r\n");
            }
            file.Append(message);
            int number = Interlocked.Increment(ref messageCount);
            File.WriteAllText(Path.Combine(folder, DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + number + ".eml"), file.ToString());
        }
    }
}
