// Stand-in of the app's server: prevention, expert questions, articles, favourites (J09, J10, J22).
using System.Linq;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public static class Prevention
    {
        public static void Add(Routes r)
        {
            r.Auth("webservice/addCollection", AddCollection);
            r.Auth("webservice/removeCollection", c => { c.Store.Of("collections", c.User).RemoveAll(f => Store.Text(f["id"]) == c["kid"]); return Reply.Ok(); });
            r.Auth("webservice/getMyCollection", c => Reply.Ok(Content.Page(c, Enumerable.Reverse(c.Store.Of("collections", c.User)))));
        }

        /// <summary>A favourite: the article `kid` (from the knowledge list), shown as `type` (4: a fashion-mom post, else a web page).</summary>
        static Reply AddCollection(Call c)
        {
            JsonObject item = c.Store.Of("knowledge").FirstOrDefault(k => Store.Text(k["id"]) == c["kid"]);
            if (item == null) return Reply.No("内容不存在");
            var mine = c.Store.Of("collections", c.User);
            if (!mine.Any(f => Store.Text(f["id"]) == c["kid"]))
                mine.Add(new JsonObject { ["id"] = c["kid"], ["title"] = item["title"]?.DeepClone(), ["url"] = item["url"]?.DeepClone(), ["imgurl"] = item["imgurl"]?.DeepClone(),
                    ["show_type"] = c["type"], ["publish_time"] = System.DateTime.Now.ToString("yyyy-MM-dd") });
            return Reply.Ok();
        }
    }
}
