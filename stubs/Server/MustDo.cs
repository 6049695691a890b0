// Stand-in of the app's server: daily must-do, prenatal music, the version check.
using System.Linq;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public static class MustDo
    {
        public static void Add(Routes r)
        {
            r.Open("webservice/getFetalRecordList", FetalRecords);
            r.Open("webservice/getVersionInfo", c =>
                Reply.Ok(new JsonObject { ["version"] = c.Store.Of("versions").OrderBy(v => (int)v["version_code"]).LastOrDefault()?.DeepClone() }));
        }

        /// <summary>Music and stories by type_code ("T00" ends in 00: every code under "T"), keyword = an item's id or part of its title;
        /// the audio each item names is served under upload/audio/, as long as the item says (total_time, in seconds).</summary>
        static Reply FetalRecords(Call c)
        {
            string code = c["type_code"], k = c["keyword"];
            if (code.EndsWith("00")) code = code.Substring(0, code.Length - 2);
            var items = c.Store.Of("fetal_records").Where(i => Store.Text(i["type_code"]).StartsWith(code)
                && (k == "" || Store.Text(i["id"]) == k || Store.Text(i["title"]).Contains(k))).ToList();
            foreach (JsonObject i in items)
            {
                string name = Store.Text(i["url"]);
                if (name != "" && !c.Store.Files.ContainsKey(name))
                    c.Store.Files[name] = new StoredFile { Id = Store.Text(i["id"]), Name = name, ContentType = "audio/mpeg",
                        Bytes = Enumerable.Range(0, 16000 * (int.TryParse(Store.Text(i["total_time"]), out int s) ? s : 1)).Select(b => (byte)(b * 7)).ToArray() };   // 128 kbit/s
            }
            return Reply.Ok(Content.Page(c, items));
        }
    }
}
