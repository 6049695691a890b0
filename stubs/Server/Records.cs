// Stand-in of the app's server: small tools and pregnancy records: contractions, fetal movements, fetal heart, charts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public static class Records
    {
        const string Stamp = "yyyy-MM-dd HH:mm:ss";

        public static void Add(Routes r)
        {
            r.Auth("webservice/getPrenatalCheckList", PrenatalChecks);
            r.Auth("webservice/addContractionRecord", c => Keep(c, "contractions", "start_time", "duration"));
            r.Auth("webservice/getContractionList", Contractions);
            r.Auth("webservice/addFetalmoveRecord", c => Keep(c, "fetal_moves", "start_time", "duration", "move_count"));
            r.Auth("webservice/getFetalmoveList", FetalMoves);
            r.Auth("webservice/addFetalHeartRecord", FetalHeart);
            r.Auth("webservice/getFetalHeartList", c => Reply.Ok(Content.Page(c, Enumerable.Reverse(c.Store.Of("fetal_hearts", c.User)))));
            r.Auth("webservice/addWeightRecord", c => Keep(c, "weights", "record_date", "weight"));
            r.Auth("webservice/getWeightList", c => Reply.Ok(Content.Page(c, Dated(c, c.Store.Of("weights", c.User)))));
            r.Auth("webservice/addGestationRecord", AddGestation);
            r.Auth("webservice/getGestationList", c => Reply.Ok(Content.Page(c, Dated(c, c.Store.Of("gestations", c.User).Where(i => Store.Text(i["type"]) == c["type"])))));
        }

        /// <summary>Stores the user's record of this kind: the keys as the request sends them.</summary>
        static Reply Keep(Call c, string kind, params string[] keys)
        {
            c.Store.Of(kind, c.User).Add(Record(c, keys));
            return Reply.Ok();
        }

        static JsonObject Record(Call c, string[] keys)
        {
            JsonObject o = new JsonObject();
            foreach (string k in keys) o[k] = c[k];
            return o;
        }

        static DateTime? Date(string text, string format)
        {
            return DateTime.TryParseExact(text, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d) ? d : (DateTime?)null;
        }

        /// <summary>Days of pregnancy on DATE for this due date (280 days), null when either is not a date.</summary>
        static int? PregnantDays(string dueDate, DateTime? date)
        {
            DateTime? due = Date(dueDate, "yyyy-MM-dd");
            if (due == null || date == null) return null;
            return 280 - (int)(due.Value - date.Value.Date).TotalDays;
        }

        /// <summary>The prenatal checks (content) on the user's calendar: check_date from the due date and the check's week,
        /// time_status 0 to come, 1 today, 2 past.</summary>
        static Reply PrenatalChecks(Call c)
        {
            DateTime? due = Date(c.User["due_date"], "yyyy-MM-dd");
            List<JsonObject> list = new List<JsonObject>();
            foreach (JsonObject check in c.Store.Of("prenatal_checks"))
            {
                JsonObject o = (JsonObject)check.DeepClone();
                o["is_finish"] = "0";
                if (due != null && int.TryParse(Store.Text(check["weeks"]), out int weeks))
                {
                    DateTime day = due.Value.AddDays(weeks * 7 - 280);
                    o["check_date"] = day.ToString("yyyy-MM-dd");
                    o["week"] = "星期" + "日一二三四五六"[(int)day.DayOfWeek];
                    o["time_status"] = day > DateTime.Today ? "0" : day == DateTime.Today ? "1" : "2";
                }
                list.Add(o);
            }
            return Reply.Ok(Content.Page(c, list));
        }

        /// <summary>Newest first, each with the time since the contraction before it ("X分Y秒", "-" for the first).</summary>
        static Reply Contractions(Call c)
        {
            List<JsonObject> stored = c.Store.Of("contractions", c.User), list = new List<JsonObject>();
            for (int i = stored.Count - 1; i >= 0; i--)
            {
                JsonObject o = (JsonObject)stored[i].DeepClone();
                DateTime? at = Date(Store.Text(o["start_time"]), Stamp), before = i > 0 ? Date(Store.Text(stored[i - 1]["start_time"]), Stamp) : null;
                TimeSpan gap = at != null && before != null ? (at.Value - before.Value).Duration() : TimeSpan.Zero;
                o["interval_time"] = i == 0 || at == null || before == null ? "-" : (int)gap.TotalMinutes + "分" + gap.Seconds + "秒";
                list.Add(o);
            }
            return Reply.Ok(Content.Page(c, list));
        }

        /// <summary>Newest first: the day and the time of each session, and its count.</summary>
        static Reply FetalMoves(Call c)
        {
            List<JsonObject> list = new List<JsonObject>();
            foreach (JsonObject s in Enumerable.Reverse(c.Store.Of("fetal_moves", c.User)))
            {
                string at = Store.Text(s["start_time"]);
                int space = at.IndexOf(' ');
                list.Add(new JsonObject
                {
                    ["start_date"] = space < 0 ? at : at.Substring(0, space), ["start_time"] = space < 0 ? "" : at.Substring(space + 1),
                    ["duration"] = Store.Text(s["duration"]), ["move_count"] = Store.Text(s["move_count"])
                });
            }
            return Reply.Ok(Content.Page(c, list));
        }

        /// <summary>The app sends only the count: the record is dated when it arrives.</summary>
        static Reply FetalHeart(Call c)
        {
            JsonObject o = Record(c, new[] { "move_count" });
            o["record_date"] = DateTime.Now.ToString(Stamp);
            c.Store.Of("fetal_hearts", c.User).Add(o);
            return Reply.Ok();
        }

        /// <summary>Fundal height (no type) and belly (type 1); the answer gives the month of pregnancy of the record.</summary>
        static Reply AddGestation(Call c)
        {
            JsonObject o = Record(c, new[] { "record_date", "size", "type" });
            c.Store.Of("gestations", c.User).Add(o);
            return Reply.Ok(new JsonObject { ["month"] = Month(PregnantDays(c["due_date"], Date(c["record_date"], "yyyy-MM-dd"))) });
        }

        static int Month(int? days) { return days == null ? 0 : (days.Value + 27) / 28; }

        /// <summary>By record date, each with its week, day and month of pregnancy for the due date sent.</summary>
        static IEnumerable<JsonObject> Dated(Call c, IEnumerable<JsonObject> items)
        {
            foreach (JsonObject i in items.OrderBy(i => Store.Text(i["record_date"]), StringComparer.Ordinal))
            {
                JsonObject o = (JsonObject)i.DeepClone();
                int? days = PregnantDays(c["due_date"], Date(Store.Text(i["record_date"]), "yyyy-MM-dd"));
                o["week"] = days / 7 ?? 0;
                o["days"] = days % 7 ?? 0;
                o["month"] = Month(days);
                yield return o;
            }
        }
    }
}
