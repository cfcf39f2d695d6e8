// Stand-in for Tally (the accounting program's XML-over-HTTP server, tally_server_setting, default port 9000) on
// 127.0.0.1. GET answers that the server is running. A POSTed ENVELOPE with TALLYREQUEST "Import Data" is
// imported into the books of its SVCURRENTCOMPANY (kept in memory, one set per company): GROUP (parent group must
// exist), LEDGER (parent group must exist) and VOUCHER (every ledger of its ALLLEDGERENTRIES.LIST /
// LEDGERENTRIES.LIST must exist and the amounts must balance to zero); a name or voucher already there is altered.
// The reply is Tally's import response: CREATED, ALTERED, ERRORS ... counts and a LINEERROR per rejected object.
// The company open in Tally (--company, its books beginning --from, default 1 April of this year) is answered to an
// export request for the Company collection (NAME, GUID, STARTINGFROM, BOOKSFROM, _THISYEARBEG, _THISYEAREND): the
// Tally ODBC driver's stand-in (stubs/TallyOdbc) asks it that way.
// Usage: dotnet run --project stubs/Tally [-- --port 9000] [--company "Name" [--from 2024-04-01]]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace TallyStandIn
{
    class Books
    {
        public readonly Dictionary<string, string> Groups = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, string> Ledgers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public readonly HashSet<string> Vouchers = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public int LastVoucherId;
        public readonly string Guid = System.Guid.NewGuid().ToString();
        public DateTime StartingFrom = new DateTime(DateTime.Today.Month >= 4 ? DateTime.Today.Year : DateTime.Today.Year - 1, 4, 1);

        // Tally's predefined primary groups.
        public Books()
        {
            foreach (string g in new[] { "Branch / Divisions", "Capital Account", "Current Assets", "Current Liabilities", "Direct Expenses",
                "Direct Incomes", "Fixed Assets", "Indirect Expenses", "Indirect Incomes", "Investments", "Loans (Liability)",
                "Misc. Expenses (ASSET)", "Purchase Accounts", "Sales Accounts", "Suspense A/c", "Bank Accounts", "Bank OD A/c",
                "Cash-in-Hand", "Deposits (Asset)", "Duties & Taxes", "Loans & Advances (Asset)", "Provisions", "Reserves & Surplus",
                "Secured Loans", "Stock-in-Hand", "Sundry Creditors", "Sundry Debtors", "Unsecured Loans" })
            {
                Groups[g] = "Primary";
            }
        }
    }

    static class Program
    {
        static readonly Dictionary<string, Books> companies = new Dictionary<string, Books>(StringComparer.OrdinalIgnoreCase);
        static string openCompany;

        static int Main(string[] args)
        {
            int port = 9000;
            for (int i = 0; i < args.Length - 1; i++) if (args[i] == "--port") port = int.Parse(args[i + 1]);
            for (int i = 0; i < args.Length - 1; i++) if (args[i] == "--company") companies[openCompany = args[i + 1]] = new Books();
            for (int i = 0; i < args.Length - 1; i++) if (args[i] == "--from" && openCompany != null) companies[openCompany].StartingFrom = DateTime.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture);
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Tally stand-in listening on 127.0.0.1:" + port);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                string reply;
                try
                {
                    reply = body.Trim().Length == 0 ? "<RESPONSE>TallyPrime Server is Running</RESPONSE>" : Import(body);
                }
                catch (Exception ex)
                {
                    reply = Response(0, 0, 1, 0, new List<string> { ex.Message });
                }
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + context.Request.HttpMethod + " " + body.Length + " bytes -> " + reply.Replace("\r", "").Replace("\n", ""));
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        static string Import(string body)
        {
            XElement envelope = XElement.Parse(body);
            string request = (string)envelope.Descendants("TALLYREQUEST").FirstOrDefault() ?? "";
            if (request.Trim().Equals("Export", StringComparison.OrdinalIgnoreCase) && ((string)envelope.Descendants("ID").FirstOrDefault() ?? "").Trim().Equals("Company", StringComparison.OrdinalIgnoreCase))
            {
                return CompanyCollection();
            }
            if (!request.Trim().Equals("Import Data", StringComparison.OrdinalIgnoreCase) && !request.Trim().Equals("Import", StringComparison.OrdinalIgnoreCase))
            {
                return Response(0, 0, 1, 0, new List<string> { "Unknown Request, cannot be processed" });
            }
            string company = ((string)envelope.Descendants("SVCURRENTCOMPANY").FirstOrDefault() ?? "").Trim();
            if (!companies.TryGetValue(company, out Books books))
            {
                companies[company] = books = new Books();
            }
            int created = 0, altered = 0, errors = 0;
            var lineErrors = new List<string>();
            foreach (XElement message in envelope.Descendants("TALLYMESSAGE"))
            {
                foreach (XElement obj in message.Elements())
                {
                    string error = null;
                    bool exists = false;
                    string kind = obj.Name.LocalName.ToUpper();
                    if (kind == "GROUP" || kind == "LEDGER")
                    {
                        string name = ((string)obj.Attribute("NAME") ?? (string)obj.Element("NAME") ?? "").Trim();
                        string parent = ((string)obj.Element("PARENT") ?? "").Trim();
                        var table = kind == "GROUP" ? books.Groups : books.Ledgers;
                        if (name.Length == 0)
                            error = kind == "GROUP" ? "Group has no Name!" : "Ledger has no Name!";
                        else if (!(kind == "GROUP" && (parent.Length == 0 || parent.Equals("Primary", StringComparison.OrdinalIgnoreCase))) && !books.Groups.ContainsKey(parent))
                            error = kind + " '" + name + "': Group '" + parent + "' does not exist!";
                        else
                        {
                            exists = table.ContainsKey(name);
                            table[name] = parent.Length == 0 ? "Primary" : parent;
                        }
                    }
                    else if (kind == "VOUCHER")
                    {
                        string type = ((string)obj.Attribute("VCHTYPE") ?? (string)obj.Element("VOUCHERTYPENAME") ?? "").Trim();
                        string number = ((string)obj.Element("VOUCHERNUMBER") ?? "").Trim();
                        decimal total = 0;
                        foreach (XElement entry in obj.Elements().Where(e => e.Name.LocalName == "ALLLEDGERENTRIES.LIST" || e.Name.LocalName == "LEDGERENTRIES.LIST"))
                        {
                            string ledger = ((string)entry.Element("LEDGERNAME") ?? "").Trim();
                            if (!books.Ledgers.ContainsKey(ledger) && error == null)
                                error = "Voucher " + type + " " + number + ": Ledger '" + ledger + "' does not exist!";
                            decimal amount;
                            decimal.TryParse(((string)entry.Element("AMOUNT") ?? "0").Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out amount);
                            total += amount;
                        }
                        if (error == null && total != 0)
                            error = "Voucher " + type + " " + number + ": Voucher totals do not match! Difference: " + total.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        if (error == null)
                        {
                            exists = !books.Vouchers.Add(type + "|" + number);
                            if (!exists) books.LastVoucherId++;
                        }
                    }
                    else
                    {
                        continue;
                    }
                    if (error != null) { errors++; lineErrors.Add(error); }
                    else if (exists) altered++;
                    else created++;
                }
            }
            return Response(created, altered, errors, books.LastVoucherId, lineErrors);
        }

        // The Company collection: the company open in Tally, none when no company is open.
        static string CompanyCollection()
        {
            var collection = new XElement("COLLECTION");
            if (openCompany != null)
            {
                Books books = companies[openCompany];
                collection.Add(new XElement("COMPANY", new XAttribute("NAME", openCompany),
                    new XElement("NAME", openCompany),
                    new XElement("GUID", books.Guid),
                    new XElement("STARTINGFROM", books.StartingFrom.ToString("yyyyMMdd")),
                    new XElement("BOOKSFROM", books.StartingFrom.ToString("yyyyMMdd")),
                    new XElement("_THISYEARBEG", books.StartingFrom.ToString("yyyyMMdd")),
                    new XElement("_THISYEAREND", books.StartingFrom.AddYears(1).AddDays(-1).ToString("yyyyMMdd"))));
            }
            return new XElement("ENVELOPE", new XElement("HEADER", new XElement("VERSION", 1), new XElement("STATUS", 1)),
                new XElement("BODY", new XElement("DESC"), new XElement("DATA", collection))).ToString();
        }

        static string Response(int created, int altered, int errors, int lastVoucherId, List<string> lineErrors)
        {
            var sb = new StringBuilder("<RESPONSE>\r\n");
            foreach (string e in lineErrors) sb.Append(" <LINEERROR>").Append(System.Security.SecurityElement.Escape(e)).Append("</LINEERROR>\r\n");
            sb.Append(" <CREATED>").Append(created).Append("</CREATED>\r\n <ALTERED>").Append(altered).Append("</ALTERED>\r\n <DELETED>0</DELETED>\r\n")
              .Append(" <LASTVCHID>").Append(lastVoucherId).Append("</LASTVCHID>\r\n <LASTMID>0</LASTMID>\r\n <COMBINED>0</COMBINED>\r\n <IGNORED>0</IGNORED>\r\n")
              .Append(" <ERRORS>").Append(errors).Append("</ERRORS>\r\n <CANCELLED>0</CANCELLED>\r\n</RESPONSE>");
            return sb.ToString();
        }
    }
}
