// Stand-in of the app's server: what the main screen (NewMain) asks for when it opens (daily push counts, member policy).
using System.Linq;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public static class MainScreen
    {
        public static void Add(Routes r)
        {
            r.Auth("webservice/getKpushKnowledgeList", KpushList);
            r.Auth("webservice/getMemberInsurance", c =>
                Reply.Ok(new JsonObject { ["insurance"] = c.Store.Insurance.TryGetValue(c.User.Id, out JsonObject p) ? p.DeepClone() : null }));
        }

        static bool Is(JsonObject item, string key, string value)
        {
            return value == "" || !item.ContainsKey(key) || Store.Text(item[key]) == value;
        }

        /// <summary>Stored push items of the asked type for the week/day (1 daily must-do, 3 recipes...), with the day's counts.</summary>
        static Reply KpushList(Call c)
        {
            var day = c.Store.Knowledge.Where(k => Is(k, "week", c["week"]) && Is(k, "day", c["day"])).ToList();
            var list = day.Where(k => Is(k, "type", c["type"]) && Is(k, "tool_type", c["tool_type"])).Select(k => (JsonNode)k.DeepClone());
            return Reply.Ok(new JsonObject
            {
                ["daily_cnt"] = day.Count(k => Store.Text(k["type"]) == "1"),
                ["recipes_cnt"] = day.Count(k => Store.Text(k["type"]) == "3"),
                ["list"] = new JsonArray(list.ToArray())
            });
        }
    }
}
