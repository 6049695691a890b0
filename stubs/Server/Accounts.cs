// Stand-in of the app's server: accounts (verification codes, register, login, log out, passwords, activation).
using System;
using System.Globalization;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace ServerStandIn
{
    public static class Accounts
    {
        // Text fields of the user that RalraRix.HandlerLoginData / HandleUserInfo read (stored value or "").
        static readonly string[] TextFields = { "phone", "nickname", "realname", "imgurl", "birth", "email", "points", "period", "cycles",
            "height", "weight", "pregnant_status", "due_date", "member_level", "last_mens", "reg_type", "code", "allow_search" };
        static readonly string[] IntFields = { "sex", "general_money", "crystal_money", "age" };

        /// <summary>Keys that a client's call never stores on the account (payment and activation stay the server's).</summary>
        public static readonly string[] NotFromClient = { "code", "userid", "token", "need_pay", "is_activate", "rongcloud_token" };

        public static void Add(Routes r)
        {
            r.Open("webservice/getVerificationCode", GetCode);
            r.Open("webservice/register", Register);
            r.Open("webservice/login", Login);
            r.Open("webservice/loginByVCode", LoginByCode);
            r.Open("webservice/checkPhoneReg", c => c.Store.ByPhone(c["phone"]) != null ? Reply.Ok(null, "该手机号已注册") : Reply.No("该手机号尚未注册"));
            r.Open("webservice/getTourUserInfo", c => Reply.Ok(new JsonObject { ["rongcloud_token"] = "tour-" + Store.NewId() }));
            r.Auth("webservice/logout", Logout);
            r.Open("webservice/setNewPassword", SetNewPassword);
            r.Open("webservice/resetPassword", ResetPassword);
            r.Auth("webservice/activateMember", c => c["code"] == "" ? Reply.No("请输入激活码") : Reply.No("激活码无效或已被使用"));
        }

        /// <summary>The user object of the login answer, from what the account stores; every account is unpaid.</summary>
        public static JsonObject UserJson(Account a)
        {
            JsonObject u = new JsonObject { ["id"] = a.Id };
            foreach (string k in TextFields) u[k] = a[k];
            foreach (string k in IntFields) u[k] = int.TryParse(a[k], out int n) ? n : 0;
            u["real_money"] = float.TryParse(a["real_money"], NumberStyles.Float, CultureInfo.InvariantCulture, out float m) ? m : 0f;
            // pregnancy week and day from the due date (280 days)
            int days = 0;
            if (DateTime.TryParseExact(a["due_date"], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime due))
                days = Math.Clamp(280 - (int)(due - DateTime.Today).TotalDays, 0, 280);
            u["week"] = days / 7;
            u["day"] = days % 7;
            u["need_pay"] = a["need_pay"] == "" ? "1" : a["need_pay"];        // only a test's own call stores otherwise
            u["is_activate"] = a["is_activate"] == "" ? "0" : a["is_activate"];
            return u;
        }

        /// <summary>Opens a new session (a previous token of the account stops working) and answers what HandlerLoginData reads.</summary>
        public static JsonObject LoginData(Store s, Account a)
        {
            if (a.Token != null) s.Sessions.Remove(a.Token);
            a.Token = Store.NewId();
            s.Sessions[a.Token] = a;
            return new JsonObject
            {
                ["userid"] = a.Id, ["token"] = a.Token, ["rongcloud_token"] = a["rongcloud_token"],
                ["last_kid"] = a["last_kid"], ["user"] = UserJson(a)
            };
        }

        internal static bool CodeMatches(Call c, string phone, string code)
        {
            return code != "" && c.Store.Codes.TryGetValue(phone, out string last) && last == code;
        }

        static Reply GetCode(Call c)
        {
            string phone = c["phone"];
            if (!Regex.IsMatch(phone, @"^\d{11}$")) return Reply.No("请输入正确的手机号");
            if (c["type"] == "1" && c.Store.ByPhone(phone) == null) return Reply.No("该手机号尚未注册");
            string code = Store.Random(6);
            c.Store.Codes[phone] = code;
            ServerApp.Log("code for " + phone + ": " + code);
            return Reply.Ok(null, "验证码已发送");
        }

        static Reply Register(Call c)
        {
            string phone = c["phone"];
            if (!Regex.IsMatch(phone, @"^\d{11}$")) return Reply.No("请输入正确的手机号");
            if (c["password"] == "") return Reply.No("请输入密码");
            if (c.Store.ByPhone(phone) != null) return Reply.No("该手机号已注册，请直接登录");
            if (!CodeMatches(c, phone, c["code"])) return Reply.No("验证码错误");
            c.Store.Codes.Remove(phone);
            Account a = new Account { Id = Store.NewId() };
            a["reg_type"] = "1";
            a["allow_search"] = "1";
            foreach (var kv in c.Action)
                if (!Array.Exists(NotFromClient, k => k == kv.Key)) a[kv.Key] = Store.Text(kv.Value);
            a["rongcloud_token"] = "rc-" + Store.NewId();
            c.Store.Accounts[a.Id] = a;
            ServerApp.Log("registered " + phone + " as " + a.Id);
            return Reply.Ok(LoginData(c.Store, a), "注册成功");
        }

        static Reply Login(Call c)
        {
            if (c["phone"] == "") return Reply.No("请输入账号");
            Account a = c.Store.ByPhone(c["phone"]);
            if (a == null) return Reply.No("该账号尚未注册");
            if (a["password"] != c["password"]) return Reply.No("密码错误，请重新输入");
            return Reply.Ok(LoginData(c.Store, a), "登录成功");
        }

        static Reply LoginByCode(Call c)
        {
            string phone = c["phone"];
            Account a = c.Store.ByPhone(phone);
            if (a == null) return Reply.No("该手机号尚未注册");
            if (!CodeMatches(c, phone, c["v_code"])) return Reply.No("验证码错误");
            c.Store.Codes.Remove(phone);
            return Reply.Ok(LoginData(c.Store, a), "登录成功");
        }

        static Reply Logout(Call c)
        {
            c.Store.Sessions.Remove(c.User.Token);
            c.User.Token = null;
            return Reply.Ok(null, "已退出登录");
        }

        static Reply SetNewPassword(Call c)
        {
            string phone = c["phone"];
            Account a = c.Store.ByPhone(phone);
            if (a == null) return Reply.No("该手机号尚未注册");
            if (c["password"] == "") return Reply.No("请输入密码");
            if (!CodeMatches(c, phone, c["code"])) return Reply.No("验证码错误");
            c.Store.Codes.Remove(phone);
            a["password"] = c["password"];
            return Reply.Ok(null, "密码修改成功");
        }

        /// <summary>Reset by e-mail: the e-mail must be the one bound to the account; the new password goes to the log (no mail).</summary>
        static Reply ResetPassword(Call c)
        {
            Account a = c.Store.ByPhone(c["phone"]);
            if (a == null) return Reply.No("该账号尚未注册");
            if (a["email"] == "" || !string.Equals(a["email"], c["email"], StringComparison.OrdinalIgnoreCase))
                return Reply.No("邮箱与账号绑定的邮箱不一致");
            string pwd = Store.Random(4, "abcdefghijkmnpqrstuvwxyz") + Store.Random(4);
            a["password"] = pwd;
            ServerApp.Log("mail to " + c["email"] + ": new password for " + a["phone"] + ": " + pwd);
            return Reply.Ok(null, "新密码已发送至您的邮箱");
        }
    }
}
