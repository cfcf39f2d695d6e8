// Stand-in for a third-party order API (the URLs of api_3Party_setting_properties_head): keeps in memory, per
// collection (/api/<collection>, e.g. orders, stock), the rows posted to it, each given an increasing "seq", and
// serves them back newer than the seq in the path (/api/<collection>/<since>).
//   POST /api/<collection>   body: one JSON object, an array, or {"<collection>":[...]}  -> {"status":"success","received":n}
//   GET  /api/<collection>[/<since>]                                           -> {"<collection>":[rows newer]}
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace SyncServersStandIn
{
    class OrderApiServer
    {
        readonly Dictionary<string, List<JsonObject>> collections = new Dictionary<string, List<JsonObject>>(StringComparer.OrdinalIgnoreCase);
        long seq = 0;

        public string Handle(string method, string[] path, string body)
        {
            if (path.Length < 2 || !path[0].Equals("api", StringComparison.OrdinalIgnoreCase)) throw new Exception("not an /api/<collection> request");
            string name = path[1].Split('?')[0];
            if (!collections.TryGetValue(name, out var rows)) collections[name] = rows = new List<JsonObject>();
            if (method == "POST")
            {
                JsonNode posted = JsonNode.Parse(body);
                if (posted is JsonObject wrapper && wrapper[name] is JsonArray inner) posted = inner;
                JsonArray list = posted as JsonArray ?? new JsonArray(posted.DeepClone());
                foreach (JsonNode row in list)
                {
                    JsonObject copy = row.AsObject().DeepClone().AsObject();
                    copy["seq"] = ++seq;
                    rows.Add(copy);
                }
                return new JsonObject { ["status"] = "success", ["received"] = list.Count }.ToJsonString();
            }
            long since = 0;
            if (path.Length > 2) long.TryParse(path[2], out since);
            var newer = new JsonArray();
            foreach (JsonObject row in rows.Where(r => (long)r["seq"] > since)) newer.Add(row.DeepClone());
            return new JsonObject { [name] = newer }.ToJsonString();
        }
    }
}
