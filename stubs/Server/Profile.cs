// Stand-in of the app's server: the profile, due date, Mine center, settings, activation and payment (J04, J05, J06).
using System;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public static class Profile
    {
        public static void Add(Routes r)
        {
            r.Auth("webservice/editUser", EditUser);
        }

        /// <summary>Stores the profile fields sent (never the keys of Accounts.NotFromClient); answers what login answers, without a new session.
        /// The profile pages send email "" (they have no e-mail field): the e-mail is the one bindEmail stored.</summary>
        static Reply EditUser(Call c)
        {
            foreach (var kv in c.Action)
                if (!Array.Exists(Accounts.NotFromClient, k => k == kv.Key) && !(kv.Key == "email" && Store.Text(kv.Value) == ""))
                    c.User[kv.Key] = Store.Text(kv.Value);
            return Reply.Ok(new JsonObject
            {
                ["userid"] = c.User.Id, ["token"] = c.User.Token, ["rongcloud_token"] = c.User["rongcloud_token"],
                ["last_kid"] = c.User["last_kid"], ["user"] = Accounts.UserJson(c.User)
            }, "保存成功");
        }
    }
}
