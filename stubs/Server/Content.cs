// Stand-in of the app's server: editorial content read from content.json at start, per-user records, paging and filters.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public static class Content
    {
        public static void Add(Routes r)
        {
            r.Open("webservice/getKnowledgeList", KnowledgeList);
        }

        /// <summary>content.json beside the server: {"kind": [items...], ...}.</summary>
        public static Dictionary<string, List<JsonObject>> Load()
        {
            Dictionary<string, List<JsonObject>> all = new Dictionary<string, List<JsonObject>>();
            string path = Path.Combine(AppContext.BaseDirectory, "content.json");
            if (!File.Exists(path)) return all;
            JsonObject root = JsonNode.Parse(File.ReadAllText(path)).AsObject();
            foreach (var kv in root)
                if (kv.Value is JsonArray a) all[kv.Key] = a.OfType<JsonObject>().Select(o => (JsonObject)o.DeepClone()).ToList();
            return all;
        }

        /// <summary>A white 1 x 1 PNG: the art of the editorial items.</summary>
        public static readonly byte[] BlankPicture = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

        /// <summary>The file names of the pictures (imgurl) that an item names, in its nested lists too.</summary>
        public static IEnumerable<string> Pictures(JsonNode n)
        {
            if (n is JsonObject o) return o.SelectMany(kv => kv.Key == "imgurl" ? new[] { Store.Text(kv.Value) } : Pictures(kv.Value));
            return n is JsonArray a ? a.SelectMany(Pictures) : Enumerable.Empty<string>();
        }

        /// <summary>The items whose KEY equals what the request sends for it (a missing or empty value in either keeps the item).</summary>
        public static IEnumerable<JsonObject> Where(IEnumerable<JsonObject> items, Call c, params string[] keys)
        {
            foreach (string k in keys)
            {
                string v = c[k], key = k;
                if (v != "") items = items.Where(i => !i.ContainsKey(key) || Store.Text(i[key]) == "" || Store.Text(i[key]) == v);
            }
            return items;
        }

        /// <summary>The items whose title (or content) holds the request's keyword.</summary>
        public static IEnumerable<JsonObject> Search(IEnumerable<JsonObject> items, Call c, string key = "keyword")
        {
            string k = c[key];
            return k == "" ? items : items.Where(i => Store.Text(i["title"]).Contains(k) || Store.Text(i["content"]).Contains(k));
        }

        /// <summary>One page (now_page from 1, page_size; all when not sent): {"list", "total", "pages", "now_page"}.</summary>
        public static JsonObject Page(Call c, IEnumerable<JsonObject> items)
        {
            List<JsonObject> all = items.ToList();
            int page = int.TryParse(c["now_page"], out int p) && p > 0 ? p : 1;
            int size = int.TryParse(c["page_size"], out int s) && s > 0 ? s : Math.Max(all.Count, 1);
            JsonArray list = new JsonArray(all.Skip((page - 1) * size).Take(size).Select(i => (JsonNode)i.DeepClone()).ToArray());
            return new JsonObject { ["list"] = list, ["total"] = all.Count, ["pages"] = (all.Count + size - 1) / size, ["now_page"] = page };
        }

        /// <summary>Articles and knowledge by type_code (a code matches its sub-codes), show_type, tool_type and keyword.</summary>
        static Reply KnowledgeList(Call c)
        {
            IEnumerable<JsonObject> items = c.Store.Of("knowledge");
            string code = c["type_code"];
            if (code != "") items = items.Where(i => Store.Text(i["type_code"]).StartsWith(code));
            items = Search(Where(items, c, "show_type", "tool_type"), c);
            JsonObject page = Page(c, items);
            // is_collect: whether the caller (userid + token, when sent) has it among its favourites
            Account user = c.Store.Sessions.TryGetValue(c["token"], out Account a) && a.Id == c["userid"] ? a : null;
            foreach (JsonNode i in page["list"].AsArray())
                i["is_collect"] = user != null && c.Store.Of("collections", user).Any(f => Store.Text(f["id"]) == Store.Text(i["id"])) ? "1" : "0";
            return Reply.Ok(page);
        }
    }
}
