// Stand-in of the app's server: insurance: the gift policy, claims.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public static class InsuranceArea
    {
        public static void Add(Routes r)
        {
            r.Auth("webservice/addMemberInsurance", AddPolicy);
            r.Auth("webservice/getMemberClaim", c =>
                Reply.Ok(new JsonObject { ["claim"] = LastClaim(c, c["policy_no"])?.DeepClone() }));
            r.Auth("webservice/addMemberClaim", AddClaim);
            r.Auth("webservice/checkMemberClaimStatus", c =>
            {
                JsonObject claim = LastClaim(c, null);
                return claim == null ? Reply.No("暂无理赔记录") : Reply.Ok(new JsonObject { ["status"] = claim["status"]?.DeepClone() });
            });
        }

        /// <summary>The member's gift policy, for activated members only: from tomorrow for a year.</summary>
        static Reply AddPolicy(Call c)
        {
            if (c.User["is_activate"] != "1") return Reply.No("您的账号尚未激活，无法领取赠送的保险");
            DateTime now = DateTime.Now;
            JsonObject policy = new JsonObject { ["c_ply_no"] = "PLY" + Store.Random(14) };
            foreach (string k in new[] { "sex", "name", "cert_no", "birth", "address", "mobile" }) policy[k] = c[k];
            policy["c_app_tm"] = now.ToString("yyyy-MM-dd HH:mm:ss");
            policy["t_insrnc_bgn_tm"] = now.AddDays(1).ToString("yyyy-MM-dd");
            policy["t_insrnc_end_tm"] = now.AddYears(1).AddDays(1).ToString("yyyy-MM-dd");
            c.Store.Insurance[c.User.Id] = policy;
            return Reply.Ok(new JsonObject { ["insurance"] = policy.DeepClone() });
        }

        /// <summary>A claim on the member's own policy: stored with its report number (regist_no) at status 1 (reported).</summary>
        static Reply AddClaim(Call c)
        {
            if (!c.Store.Insurance.TryGetValue(c.User.Id, out JsonObject policy) || Store.Text(policy["c_ply_no"]) != c["policy_no"])
                return Reply.No("保单不存在");
            JsonObject claim = (JsonObject)c.Action.DeepClone();
            claim.Remove("userid");
            claim.Remove("token");
            claim["regist_no"] = "RPT" + Store.Random(14);
            claim["status"] = "1";
            c.Store.Of("claims", c.User).Add(claim);
            return Reply.Ok(new JsonObject { ["claim"] = claim.DeepClone() });
        }

        /// <summary>The member's latest claim (on this policy when one is given).</summary>
        static JsonObject LastClaim(Call c, string policyNo)
        {
            return c.Store.Of("claims", c.User).LastOrDefault(k => policyNo == null || Store.Text(k["policy_no"]) == policyNo);
        }
    }
}
