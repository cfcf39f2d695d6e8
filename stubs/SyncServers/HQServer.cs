// Stand-in for the HQ server of the HQ-outlet data sync (http://<hods_base_url>/HQSService.svc/<method>/<args>):
// keeps in memory, per outlet (the first path argument, the outlet's CRM id) and method (hodh_uri), the rows posted,
// each stamped with the HQ's own increasing timestamp, and serves an outlet's Get the rows kept for that outlet newer
// than the timestamp it has (the last path argument).
//   POST .../HQSService.svc/<uri>/<outlet id>[/<args>]  body {"Data":"<JSON array of rows>"}  -> {"data":"success","exception":""}
//   GET  .../HQSService.svc/<uri>/<outlet id>[/<args>]/<last timestamp>   -> {"data":"<rows newer>","exception":""}
//   GET  .../HQSService.svc/OutletDataSyncSetting/<hq id>/<outlet id>/<version>/<company>  -> this HQ's sync setting:
//        the interval and the rows per batch the stand-in was started with (Program.cs: --hq-interval, --hq-max-rows)
//   POST .../HQSService.svc/hqvsosdatacomparesummary/<hq id>/<outlet id>/<version>/<company>  -> per method it holds
//        rows of that outlet for: ID (its sync header id: the methods numbered 1, 2 ... in the order their first rows
//        came, as the outlets' headers are numbered from the HQ's), Caption (the method), Count (rows held), Value
//        (latest timestamp)
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SyncServersStandIn
{
    class HQServer
    {
        readonly string baseUrl;
        readonly TimeSpan interval;
        readonly int maxRows;
        /// <summary>The rows kept, by "outlet id/method".</summary>
        readonly Dictionary<string, List<JsonObject>> rows = new Dictionary<string, List<JsonObject>>(StringComparer.OrdinalIgnoreCase);
        readonly List<string> methods = new List<string>();
        long timestamp = 0;

        public HQServer(string baseUrl, TimeSpan interval, int maxRows) { this.baseUrl = baseUrl; this.interval = interval; this.maxRows = maxRows; }

        public string Handle(string method, string[] path, string body)
        {
            int svc = Array.FindIndex(path, p => p.Equals("HQSService.svc", StringComparison.OrdinalIgnoreCase));
            if (svc < 0 || svc + 1 >= path.Length) throw new Exception("not an HQSService.svc method");
            string uri = path[svc + 1];
            string[] args = path.Skip(svc + 2).ToArray();
            string outlet = args.Length > 0 ? args[0] : "";
            if (uri.Equals("hqvsosdatacomparesummary", StringComparison.OrdinalIgnoreCase))
            {
                var summary = new JsonArray();
                for (int i = 0; i < methods.Count; i++)
                {
                    if (!rows.TryGetValue(args[1] + "/" + methods[i], out var held)) continue;
                    summary.Add(new JsonObject
                    {
                        ["ID"] = i + 1, ["Caption"] = methods[i], ["Count"] = held.Count,
                        ["Value"] = held.Count == 0 ? "0" : held.Max(r => (long)r["timestampvalue"]).ToString()
                    });
                }
                return Reply(summary.ToJsonString());
            }
            if (method == "POST")
            {
                string data = JsonNode.Parse(body)["Data"].GetValue<string>();
                if (!methods.Contains(uri, StringComparer.OrdinalIgnoreCase)) methods.Add(uri);
                if (!rows.TryGetValue(outlet + "/" + uri, out var list)) rows[outlet + "/" + uri] = list = new List<JsonObject>();
                foreach (JsonNode row in JsonNode.Parse(data).AsArray())
                {
                    JsonObject copy = row.AsObject().DeepClone().AsObject();
                    copy["timestampvalue"] = ++timestamp;
                    list.Add(copy);
                }
                return Reply("success");
            }
            if (uri.Equals("OutletDataSyncSetting", StringComparison.OrdinalIgnoreCase))
            {
                var setting = new JsonObject
                {
                    ["hods_id"] = 1, ["hods_crm_customer_id"] = long.Parse(args[0]), ["hods_base_url"] = baseUrl,
                    ["hods_interval_hour"] = interval.Hours, ["hods_interval_minute"] = interval.Minutes, ["hods_interval_seconds"] = interval.Seconds,
                    ["hods_datasync_max_records_count"] = maxRows, ["hods_active"] = "True"
                };
                return Reply(new JsonArray(setting).ToJsonString());
            }
            long since = 0;
            if (args.Length > 1) long.TryParse(args[args.Length - 1], out since);
            rows.TryGetValue(outlet + "/" + uri, out var stored);
            var newer = new JsonArray();
            foreach (JsonObject row in (stored ?? new List<JsonObject>()).Where(r => (long)r["timestampvalue"] > since))
            {
                newer.Add(row.DeepClone());
            }
            return Reply(newer.ToJsonString());
        }

        static string Reply(string data)
        {
            return new JsonObject { ["data"] = data, ["exception"] = "" }.ToJsonString();
        }
    }
}
