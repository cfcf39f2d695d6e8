// Stand-in for the BiznsNow cloud dashboard server (http://<bsn_url>:<BiznsNowPort>/Service.svc/<method>): keeps
// in memory, per customer (CRM) code, what the DataSync service pushes and answers each push with the object it
// received, Message telling what was kept and exception null (the client's "no error").
//   POST Registration {rm_crm_code, rm_data} | CompanyMaster {cm_crm_code, JsonData} | BiznsNowSetting
//        {rm_crm_code, bsn_interval} | DashboardData {dbq_crm_code, JsonData} | DashboardClearData {crm_code}
//   GET  Service.svc/<method>/<crm code>  -> what is kept for that customer (JSON)
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace SyncServersStandIn
{
    class BiznsNowServer
    {
        // method -> crm code -> the last pushed object
        readonly Dictionary<string, Dictionary<string, JsonObject>> kept = new Dictionary<string, Dictionary<string, JsonObject>>(StringComparer.OrdinalIgnoreCase);

        static readonly Dictionary<string, string> CodeField = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["Registration"] = "rm_crm_code", ["CompanyMaster"] = "cm_crm_code", ["BiznsNowSetting"] = "rm_crm_code",
            ["DashboardData"] = "dbq_crm_code", ["DashboardClearData"] = "crm_code"
        };

        public string Handle(string method, string[] path, string body)
        {
            int svc = Array.FindIndex(path, p => p.Equals("Service.svc", StringComparison.OrdinalIgnoreCase));
            if (svc < 0 || svc + 1 >= path.Length || !CodeField.ContainsKey(path[svc + 1])) throw new Exception("not a Service.svc method");
            string api = path[svc + 1];
            if (!kept.TryGetValue(api, out var byCode)) kept[api] = byCode = new Dictionary<string, JsonObject>();
            if (method == "GET")
            {
                return svc + 2 < path.Length && byCode.TryGetValue(path[svc + 2], out var found) ? found.ToJsonString() : "{}";
            }
            JsonObject request = JsonNode.Parse(body).AsObject();
            string code = request[CodeField[api]]?.ToString() ?? "0";
            string message;
            if (api.Equals("DashboardClearData", StringComparison.OrdinalIgnoreCase))
            {
                message = kept.TryGetValue("DashboardData", out var dashboards) && dashboards.Remove(code) ? "Dashboard data cleared." : "No dashboard data.";
            }
            else
            {
                JsonObject copy = request.DeepClone().AsObject();
                copy.Remove("PassKey");
                copy.Remove("EntryKey");
                byCode[code] = copy;
                int rows = request["JsonData"] == null ? 1 : JsonNode.Parse(request["JsonData"].GetValue<string>()).AsArray().Count;
                message = api + " saved: " + rows + " row(s).";
            }
            request["Message"] = message;
            request["exception"] = null;
            return request.ToJsonString();
        }
    }
}
