// Stand-in of the app's server: prevention, expert questions, articles, favourites.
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
            r.Auth("webservice/getEnQuestionList", QuestionList);
            r.Auth("webservice/addEnQuestion", AddQuestion);
            r.Auth("webservice/getMyCollection", c => Reply.Ok(Content.Page(c, Enumerable.Reverse(c.Store.Of("collections", c.User)))));
        }

        /// <summary>Questions by the tab's type: "2" those asked to experts, "3" the caller's own, else all; newest first, editorial ones (content.json) last.</summary>
        static Reply QuestionList(Call c)
        {
            var asked = c.Store.Accounts.Values.SelectMany(a => c.Store.Of("en_questions", a)).OrderByDescending(q => Store.Text(q["time_str"]));
            var items = asked.Concat(c.Store.Of("en_questions"));
            if (c["type"] == "2") items = items.Where(q => Store.Text(q["type"]) == "2");
            else if (c["type"] == "3") items = c.Store.Of("en_questions", c.User).AsEnumerable().Reverse();
            return Reply.Ok(Content.Page(c, items));
        }

        /// <summary>A question (title, content, type 1 normal / 2 to experts, images: uploaded file ids), stored for the caller.</summary>
        static Reply AddQuestion(Call c)
        {
            if (c["title"] == "" || c["content"] == "") return Reply.No("请填写您的症状~");
            c.Store.Of("en_questions", c.User).Add(new JsonObject { ["id"] = Store.NewId(), ["member_id"] = c.User.Id, ["title"] = c["title"], ["content"] = c["content"],
                ["type"] = c["type"], ["images"] = c["images"], ["answer_cnt"] = "0", ["time_str"] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
            return Reply.Ok(null, "提问成功");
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
