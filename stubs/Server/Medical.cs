// Stand-in of the app's server: the medical hub and green channel.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public static class Medical
    {
        static readonly string[] ChannelFields = { "name", "id_number", "age", "nation", "week", "day", "birth", "sex", "weight",
            "delivery_type", "disease1", "disease2", "disease3", "contact_person", "contact_phone", "contact_address" };

        public static void Add(Routes r)
        {
            r.Auth("webservice/getExpertList", ExpertList);
            r.Auth("webservice/getMedicalChannelListByMemberId", ChannelList);
            r.Auth("webservice/addMedicalChannel", AddChannel);
            r.Auth("webservice/submitMedicalChannel", SubmitChannel);
        }

        /// <summary>Experts (content.json "experts") of the requested type (1 hereditary metabolic disease, 2 heart disease).</summary>
        static Reply ExpertList(Call c)
        {
            return Reply.Ok(Content.Page(c, Content.Where(c.Store.Of("experts"), c, "type")));
        }

        /// <summary>This member's green-channel applications, the newest first.</summary>
        static Reply ChannelList(Call c)
        {
            return Reply.Ok(Content.Page(c, Enumerable.Reverse(c.Store.Of("medical_channels", c.User))));
        }

        /// <summary>A new application with the base info; it waits for its documents (status 3).</summary>
        static Reply AddChannel(Call c)
        {
            JsonObject a = new JsonObject { ["id"] = Store.NewId(), ["status"] = "3", ["create_time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
            foreach (string k in ChannelFields) a[k] = c[k];
            c.Store.Of("medical_channels", c.User).Add(a);
            return Reply.Ok(new JsonObject { ["object_id"] = Store.Text(a["id"]) }, "申请成功");
        }

        /// <summary>The documents are uploaded (fileType 28 on the application's id): the application goes to review (status 0).</summary>
        static Reply SubmitChannel(Call c)
        {
            JsonObject a = c.Store.Of("medical_channels", c.User).FirstOrDefault(i => Store.Text(i["id"]) == c["id"]);
            if (a == null) return Reply.No("申请不存在");
            a["status"] = "0";
            return Reply.Ok(new JsonObject { ["create_time"] = Store.Text(a["create_time"]) }, "提交成功");
        }
    }
}
