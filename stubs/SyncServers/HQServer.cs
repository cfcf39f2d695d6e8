// Stand-in for the HQ server of the HQ-outlet data sync (http://<hods_base_url>/HQSService.svc/<method>/<args>):
// keeps in memory, per method (hodh_uri), the rows outlets post, each stamped with the HQ's own increasing
// timestamp, and serves them back to a Get newer than the timestamp an outlet has (the last numeric path argument).
//   POST .../HQSService.svc/<uri>/<args>  body {"Data":"<JSON array of rows>"}  -> {"data":"success","exception":""}
//   GET  .../HQSService.svc/<uri>/<args>/<last timestamp>                 -> {"data":"<rows newer>","exception":""}
//   GET  .../HQSService.svc/OutletDataSyncSetting/<hq id>/<outlet id>/<version>/<company>  -> this HQ's sync setting
//   POST .../HQSService.svc/hqvsosdatacomparesummary/<hq id>/<outlet id>/<version>/<company>  -> per method it holds
//        rows for: ID (its sync header id: the methods numbered 1, 2 ... in the order their first rows came, as the
//        outlets' headers are numbered from the HQ's), Caption (the method), Count (rows held), Value (latest timestamp)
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
        readonly Dictionary<string, List<JsonObject>> rows = new Dictionary<string, List<JsonObject>>(StringComparer.OrdinalIgnoreCase);
        readonly List<string> methods = new List<string>();
        long timestamp = 0;

        public HQServer(string baseUrl) { this.baseUrl = baseUrl; }

        public string Handle(string method, string[] path, string body)
        {
            int svc = Array.FindIndex(path, p => p.Equals("HQSService.svc", StringComparison.OrdinalIgnoreCase));
            if (svc < 0 || svc + 1 >= path.Length) throw new Exception("not an HQSService.svc method");
            string uri = path[svc + 1];
            string[] args = path.Skip(svc + 2).ToArray();
            if (uri.Equals("hqvsosdatacomparesummary", StringComparison.OrdinalIgnoreCase))
            {
                var summary = new JsonArray();
                for (int i = 0; i < methods.Count; i++)
                {
                    List<JsonObject> held = rows[methods[i]];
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
                if (!rows.TryGetValue(uri, out var list)) { rows[uri] = list = new List<JsonObject>(); methods.Add(uri); }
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
                    ["hods_interval_hour"] = 0, ["hods_interval_minute"] = 0, ["hods_interval_seconds"] = 30,
                    ["hods_datasync_max_records_count"] = 1000, ["hods_active"] = "True"
                };
                return Reply(new JsonArray(setting).ToJsonString());
            }
            long since = 0;
            if (args.Length > 0) long.TryParse(args[args.Length - 1], out since);
            rows.TryGetValue(uri, out var stored);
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
