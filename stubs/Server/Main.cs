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

        /// <summary>Push items (content kind "kpush") of the asked type for the week/day (1 daily must-do, 3 recipes...), with the day's counts.</summary>
        static Reply KpushList(Call c)
        {
            var day = Content.Where(c.Store.Of("kpush"), c, "week", "day").ToList();
            var list = Content.Where(day, c, "type", "tool_type").Select(k => (JsonNode)k.DeepClone());
            return Reply.Ok(new JsonObject
            {
                ["daily_cnt"] = day.Count(k => Store.Text(k["type"]) == "1"),
                ["recipes_cnt"] = day.Count(k => Store.Text(k["type"]) == "3"),
                ["list"] = new JsonArray(list.ToArray())
            });
        }
    }
}
