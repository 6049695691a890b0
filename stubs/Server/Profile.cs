// Stand-in of the app's server: the profile, due date, Mine center, settings, activation and payment.
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace ServerStandIn
{
    public static class Profile
    {
        public static void Add(Routes r)
        {
            r.Auth("webservice/editUser", EditUser);
            r.Auth("webservice/editPhone", EditPhone);
            r.Auth("webservice/modifyPassword", ModifyPassword);
            r.Auth("webservice/bindEmail", c => c["email"] == "" ? Reply.No("请输入邮箱") : Set(c.User, "email", c["email"], "操作成功"));
            r.Auth("webservice/getMemberBindList", c => Reply.Ok(new JsonObject { ["list"] = List(c.Store.Of("memberbind", c.User)) }));
            r.Auth("webservice/getSignListByYM", SignList);
            r.Auth("webservice/addSignRecord", AddSign);
            r.Auth("webservice/getPrePayInfo", PrePay);
            r.Auth("webservice/checkPayResult", CheckPay);
            r.Auth("webservice/getActivateCodeByMemberId", c => Reply.Ok(new JsonObject { ["list"] = List(c.Store.Of("activatecode", c.User)) }));
            r.Auth("webservice/getFileListByCondition", c => Reply.Ok(Content.Page(c, Content.Where(c.Store.Of("welfare_files"), c, "file_type"))));
        }

        static JsonArray List(System.Collections.Generic.IEnumerable<JsonObject> items)
        {
            return new JsonArray(items.Select(i => (JsonNode)i.DeepClone()).ToArray());
        }

        static Reply Set(Account a, string key, string value, string msg)
        {
            a[key] = value;
            return Reply.Ok(null, msg);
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

        /// <summary>A new phone for the account: 11 digits, used by no other account, with the last code made for it (the next login checks it).</summary>
        static Reply EditPhone(Call c)
        {
            string phone = c["phone"];
            if (!Regex.IsMatch(phone, @"^\d{11}$")) return Reply.No("请输入正确的手机号");
            Account other = c.Store.ByPhone(phone);
            if (other != null && other != c.User) return Reply.No("该手机号已被其他账号使用");
            if (!Accounts.CodeMatches(c, phone, c["code"])) return Reply.No("验证码错误");
            c.Store.Codes.Remove(phone);
            return Set(c.User, "phone", phone, "修改成功");
        }

        static Reply ModifyPassword(Call c)
        {
            if (c["old_pass"] != c.User["password"]) return Reply.No("原密码错误");
            if (c["new_pass"] == "") return Reply.No("新密码不能为空");
            return Set(c.User, "password", c["new_pass"], "密码修改成功");
        }

        static bool Signed(Call c, DateTime day)
        {
            string d = day.ToString("yyyy-MM-dd");
            return c.Store.Of("sign", c.User).Any(s => Store.Text(s["sign_date"]) == d);
        }

        /// <summary>Every day of the month asked (status "1" = signed in), and the days signed in a row up to today (or yesterday).</summary>
        static Reply SignList(Call c)
        {
            if (!DateTime.TryParseExact(c["year_month"], "yyyy-MM", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime month))
                return Reply.No("请选择月份");
            JsonArray list = new JsonArray();
            for (int d = 1; d <= DateTime.DaysInMonth(month.Year, month.Month); d++)
            {
                DateTime day = new DateTime(month.Year, month.Month, d);
                list.Add(new JsonObject { ["sign_date"] = day.ToString("yyyy-MM-dd"), ["sign_day"] = d, ["status"] = Signed(c, day) ? "1" : "0" });
            }
            DateTime from = Signed(c, DateTime.Today) ? DateTime.Today : DateTime.Today.AddDays(-1);
            int days = 0;
            while (Signed(c, from.AddDays(-days))) days++;
            return Reply.Ok(new JsonObject { ["list"] = list, ["continue_days"] = days });
        }

        /// <summary>One sign-in a user and day.</summary>
        static Reply AddSign(Call c)
        {
            if (!DateTime.TryParseExact(c["sign_date"], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime day))
                return Reply.No("签到日期有误");
            if (Signed(c, day)) return Reply.No("今天已经签到过了~");
            c.Store.Of("sign", c.User).Add(new JsonObject { ["sign_date"] = c["sign_date"], ["sign_type"] = c["sign_type"] });
            return Reply.Ok(new JsonObject { ["general_money"] = Money(c.User, "general_money"), ["crystal_money"] = Money(c.User, "crystal_money") }, "签到成功");
        }

        static string Money(Account a, string key) { return a[key] == "" ? "0" : a[key]; }

        /// <summary>An order for the membership; it stays unpaid (the stand-in takes no payment).</summary>
        static Reply PrePay(Call c)
        {
            string no = Store.NewId();
            c.Store.Of("payorder", c.User).Add(new JsonObject { ["pay_no"] = no, ["type"] = c["type"], ["amount"] = c["amount"], ["code"] = "NOTPAY" });
            return Reply.Ok(new JsonObject { ["pay_info"] = new JsonObject { ["pay_no"] = no, ["pay_url"] = "pay?pay_no=" + no } });
        }

        static Reply CheckPay(Call c)
        {
            JsonObject order = c.Store.Of("payorder", c.User).FirstOrDefault(o => Store.Text(o["pay_no"]) == c["pay_no"]);
            if (order == null) return Reply.No("订单不存在");
            return Reply.Ok(new JsonObject { ["pay_info"] = new JsonObject { ["pay_no"] = c["pay_no"], ["code"] = order["code"].DeepClone() } });
        }
    }
}
