// Stand-in of the app's server: entertainment, news, friends, messages.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public static class Social
    {
        public static void Add(Routes r)
        {
            // videos by type (1 pregnancy, 2 preparing) and the user's status; news issues, newest first
            r.Auth("webservice/getVideoList", c => Reply.Ok(Content.Page(c, Content.Where(c.Store.Of("videos"), c, "type", "pre_type"))));
            r.Open("webservice/getDailyInformationList", c => Reply.Ok(Content.Page(c, c.Store.Of("news"))));

            r.Auth("webservice/getFriendList", c => Reply.Ok(new JsonObject
            {
                ["list"] = new JsonArray(c.Store.Of("friend", c.User).Select(f => (JsonNode)Person(c, c.Store.Accounts[Store.Text(f["id"])])).ToArray())
            }));
            r.Auth("webservice/searchFriend", SearchFriend);
            r.Auth("webservice/addFriend", AddFriend);
            r.Auth("webservice/removeFriend", RemoveFriend);
            r.Auth("webservice/editNote", c =>
            {
                JsonObject f = Friend(c, c.User, c["friend_id"]);
                if (f == null) return Reply.No("对方不是您的好友");
                f["description"] = c["note"];
                return Reply.Ok(new JsonObject { ["note"] = c["note"] }, "备注已保存");
            });
            r.Auth("webservice/addOrRemoveBlack", c =>
            {
                if (Other(c) == null) return Reply.No("该用户不存在");
                List<JsonObject> black = c.Store.Of("black", c.User);
                black.RemoveAll(b => Store.Text(b["id"]) == c["friend_id"]);
                if (c["type"] == "1") black.Add(new JsonObject { ["id"] = c["friend_id"] });
                return Reply.Ok(new JsonObject { ["is_black"] = c["type"] == "1" ? "1" : "0" });
            });
            // invitations from a friend's cell: a doctor into a work group, a member into the family
            r.Auth("webservice/addGroupMember", c => Join(c, "group/" + c["group_id"], new JsonObject { ["id"] = c["member_id"] }));
            r.Auth("webservice/joinFamily", c => Join(c, "family/" + c["family_id"], new JsonObject { ["id"] = c["member_id"], ["role"] = c["role"] }));

            // notices by msg_type (1 system, 2 checks, 4 friend applications): the platform's (content) and the user's own, newest first
            r.Auth("webservice/getMessageList", c => Reply.Ok(Content.Page(c,
                Enumerable.Reverse(c.Store.Of("system_notices").Concat(c.Store.Of("notice", c.User)).ToList())
                    .Where(n => c["msg_type"] == "" || Store.Text(n["msg_type"]) == c["msg_type"]).OrderByDescending(n => Store.Text(n["SendTime"]))
                    .Select(n => new JsonObject { ["Content"] = n.DeepClone() }))));
        }

        /// <summary>Another account as the friend lists and the detail page read it.</summary>
        static JsonObject Person(Call c, Account a)
        {
            JsonObject f = Friend(c, c.User, a.Id);
            return new JsonObject
            {
                ["id"] = a.Id, ["nickname"] = a["nickname"] == "" ? a["phone"] : a["nickname"], ["imgurl"] = a["imgurl"],
                ["sex"] = a["sex"], ["description"] = f == null ? "" : Store.Text(f["description"]), ["is_friend"] = f == null ? "0" : "1",
                ["is_black"] = c.Store.Of("black", c.User).Any(b => Store.Text(b["id"]) == a.Id) ? "1" : "0"
            };
        }

        static JsonObject Friend(Call c, Account of, string id)
        {
            return c.Store.Of("friend", of).FirstOrDefault(f => Store.Text(f["id"]) == id);
        }

        static Account Other(Call c)
        {
            return c.Store.Accounts.TryGetValue(c["friend_id"], out Account a) && a != c.User ? a : null;
        }

        /// <summary>Accounts with that phone that let themselves be found (reg_type when sent), not the user.</summary>
        static Reply SearchFriend(Call c)
        {
            var found = c.Store.Accounts.Values.Where(a => a != c.User && a["phone"] == c["phone"] && a["allow_search"] != "0"
                && (c["reg_type"] == "" || a["reg_type"] == c["reg_type"]));
            return Reply.Ok(Content.Page(c, found.Select(a => Person(c, a))));
        }

        /// <summary>An application to the other account (a notice in its friend applications); two that cross make both friends.</summary>
        static Reply AddFriend(Call c)
        {
            Account other = Other(c);
            if (other == null) return Reply.No("该用户不存在");
            if (Friend(c, c.User, other.Id) != null) return Reply.No("你们已经是好友了");
            List<JsonObject> asked = c.Store.Of("friendApply", other);
            if (c.Store.Of("friendApply", c.User).RemoveAll(a => Store.Text(a["id"]) == other.Id) > 0)
            {
                c.Store.Of("friend", c.User).Add(new JsonObject { ["id"] = other.Id, ["description"] = "" });
                c.Store.Of("friend", other).Add(new JsonObject { ["id"] = c.User.Id, ["description"] = "" });
            }
            else if (!asked.Any(a => Store.Text(a["id"]) == c.User.Id))
            {
                asked.Add(new JsonObject { ["id"] = c.User.Id });
                string name = c.User["nickname"] == "" ? c.User["phone"] : c.User["nickname"];
                c.Store.Of("notice", other).Add(new JsonObject
                {
                    ["msg_type"] = "4", ["ConversationType"] = 5, ["MessageId"] = Store.NewId(), ["audit_status"] = "0",
                    ["Content"] = name + "请求添加您为好友", ["nickname"] = name, ["imgurl"] = c.User["imgurl"],
                    ["SendTime"] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm")
                });
            }
            return Reply.Ok(null, "已发送好友申请");
        }

        static Reply RemoveFriend(Call c)
        {
            Account other = Other(c);
            if (other == null || Friend(c, c.User, other.Id) == null) return Reply.No("对方不是您的好友");
            c.Store.Of("friend", c.User).RemoveAll(f => Store.Text(f["id"]) == other.Id);
            c.Store.Of("friend", other).RemoveAll(f => Store.Text(f["id"]) == c.User.Id);
            return Reply.Ok(null, "已删除好友");
        }

        static Reply Join(Call c, string kind, JsonObject member)
        {
            if (!c.Store.Accounts.ContainsKey(Store.Text(member["id"]))) return Reply.No("该用户不存在");
            List<JsonObject> members = c.Store.Of(kind);
            members.RemoveAll(m => Store.Text(m["id"]) == Store.Text(member["id"]));
            members.Add(member);
            return Reply.Ok();
        }
    }
}
