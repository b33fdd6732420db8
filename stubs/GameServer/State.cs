// Stands in for the game's servers: the in-memory state (accounts, servers, roles), seeded from seed.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>JSON helpers. Replies carry every scalar as a string, since the client's
    /// parsers (LitJson into Dictionary&lt;string,string&gt;) accept nothing else.</summary>
    public static class J
    {
        /// <summary>An object from key/value pairs; scalars become strings, nodes are kept.</summary>
        public static JsonObject O(params object[] kv)
        {
            JsonObject o = new JsonObject();
            for (int i = 0; i + 1 < kv.Length; i += 2)
            {
                o[(string)kv[i]] = V(kv[i + 1]);
            }
            return o;
        }

        public static JsonNode V(object v)
        {
            if (v is JsonNode n) return n.Parent == null ? n : n.DeepClone();
            return JsonValue.Create(Convert.ToString(v ?? "", CultureInfo.InvariantCulture));
        }

        /// <summary>A copy of seed data with every scalar turned into a string.</summary>
        public static JsonNode Strings(JsonNode n)
        {
            if (n is JsonObject o) return J.O(o.SelectMany(p => new object[] { p.Key, Strings(p.Value) }).ToArray());
            if (n is JsonArray a) return A(a.Select(Strings));
            return V(n == null ? "" : n.GetValueKind() == JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString());
        }

        public static JsonArray A(IEnumerable<JsonNode> items)
        {
            JsonArray a = new JsonArray();
            foreach (JsonNode n in items) a.Add(n);
            return a;
        }

        public static string S(this JsonNode n, string key, string def = "")
        {
            JsonNode v = n?[key];
            if (v == null) return def;
            return v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString();
        }

        public static long L(this JsonNode n, string key, long def = 0)
        {
            return double.TryParse(n.S(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? (long)d : def;
        }

        public static int I(this JsonNode n, string key, int def = 0)
        {
            return (int)n.L(key, def);
        }

        public static double D(this JsonNode n, string key, double def = 0)
        {
            return double.TryParse(n.S(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : def;
        }

        /// <summary>Whether the list under key holds the value.</summary>
        public static bool Has(this JsonNode n, string key, long value) => n.Arr(key).Any(v => v.ToString() == value.ToString(CultureInfo.InvariantCulture));

        public static JsonArray Arr(this JsonNode n, string key)
        {
            if (n[key] is JsonArray a) return a;
            a = new JsonArray();
            n[key] = a;
            return a;
        }

        public static IEnumerable<JsonObject> Objs(this JsonNode n, string key)
        {
            return n.Arr(key).OfType<JsonObject>();
        }

        /// <summary>Serialized for the wire: ASCII only (non-ASCII, '+', '&lt;', '&gt;' as \u escapes),
        /// so Base64 of it never holds '+', which the client's DealReplaceJsonSpace turns into a space.</summary>
        public static string Text(JsonNode n)
        {
            return n.ToJsonString().Replace("~", "\\u007E");
        }

        public static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>All server state; every handler runs under <see cref="Sync"/>.</summary>
    public sealed class ServerState
    {
        public readonly object Sync = new object();
        public JsonObject Root { get; }

        /// <summary>The clock of handlers that gate on the time of day: set, it stands for now.</summary>
        public DateTime? Clock;
        public DateTime Now => Clock ?? DateTime.Now;

        /// <summary>The dice of handlers that roll a chance: a test may seed it.</summary>
        public Random Dice = new Random();

        public ServerState(JsonObject root)
        {
            Root = root;
        }

        /// <summary>Reads the seed (comments allowed); a missing path gives an empty state.</summary>
        public static ServerState Load(string path)
        {
            JsonObject root = new JsonObject();
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                JsonNodeOptions nodeOptions = new JsonNodeOptions();
                JsonDocumentOptions docOptions = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
                root = JsonNode.Parse(File.ReadAllText(path), nodeOptions, docOptions).AsObject();
            }
            // Paid state (top-up totals, VIP from top-ups, the month card) comes from payments only: none is taken from a seed.
            foreach (JsonObject role in root.Objs("roles").Append(root["newRole"] as JsonObject).Where(o => o != null))
                foreach (string key in new[] { "vip", "vipExp", "topUp", "topUpToday", "monthCardUntil" }) role.Remove(key);
            return new ServerState(root);
        }

        public JsonNode Config(string key) => Root[key] ?? new JsonObject();
        public IEnumerable<JsonObject> Accounts => Root.Objs("accounts");
        public IEnumerable<JsonObject> Roles => Root.Objs("roles");
        public List<JsonObject> Servers => Root.Objs("servers").OrderBy(s => s.I("index")).ToList();

        public JsonObject AccountByName(string name) =>
            Accounts.FirstOrDefault(a => string.Equals(a.S("name"), name, StringComparison.OrdinalIgnoreCase));

        public JsonObject AccountById(long id) => Accounts.FirstOrDefault(a => a.L("id") == id);
        public JsonObject RoleById(long id) => Roles.FirstOrDefault(r => r.L("id") == id);
        public JsonObject RoleOf(long accountId, int serverIndex) =>
            Roles.FirstOrDefault(r => r.L("account") == accountId && r.I("server") == serverIndex);
        public JsonObject ServerByIndex(int index) => Servers.FirstOrDefault(s => s.I("index") == index);

        /// <summary>One more than the largest id in the array (at least <paramref name="first"/>).</summary>
        public long NextId(string arrayKey, long first)
        {
            long max = Root.Objs(arrayKey).Select(o => o.L("id")).DefaultIfEmpty(first - 1).Max();
            return Math.Max(max + 1, first);
        }

        /// <summary>A fresh unique id for an item of the role (props, generals, equipment...).</summary>
        public static int NextUid(JsonObject role)
        {
            int max = 0;
            foreach (string key in new[] { "props", "treasures", "generals", "equipment", "chips", "wuhun", "fashions", "souls" })
            {
                foreach (JsonObject o in role.Objs(key)) max = Math.Max(max, o.I("uid"));
            }
            return max + 1;
        }

        /// <summary>Catalog entry (seed "catalog"): generals and equipment base values.</summary>
        public JsonNode Catalog(string kind, int id) => Root["catalog"]?[kind]?[id.ToString(CultureInfo.InvariantCulture)];
    }
}
