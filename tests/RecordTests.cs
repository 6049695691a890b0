/*
 * Checks the small tools opened from the main screen: contraction and fetal-movement timers,
 * fetal-heart entries, the weight, fundal-height and belly charts, the checkup and scan
 * references, and the due-date calculator. OnSmallTools builds each session from a fresh account
 * whose due date and body data are written into the shared store first. That is how the tests
 * control the pregnancy week the tools compute. Long timings are skipped with wait commands. Each
 * result is checked on screen, then in the store through Stored or a direct read. Reopening a tool
 * checks that its list is reloaded from the server.
 */
using System;
using System.Linq;
using ServerStandIn;
using Xunit;

/// <summary>The small tools and the pregnancy records, from the main screen's small-tools button.</summary>
public class RecordTests
{
    /// <summary>A new account, DAYS before its due date (none when null), with weight and height, logged in, on the small tools page.</summary>
    static AppSession OnSmallTools(out Account user, int? days = 100, bool body = true)
    {
        string phone = Accounts.Register("abc12345");
        Store store = TestServer.Get().Store;
        lock (store.Lock)
        {
            user = store.ByPhone(phone);
            // A null days argument leaves the due date unset. Weight and height are stored as
            // strings, and body false leaves them unset, which the prompt test relies on.
            if (days != null) user["due_date"] = DateTime.Today.AddDays(days.Value).ToString("yyyy-MM-dd");
            if (body) user["weight"] = "55";
            if (body) user["height"] = "165";
        }
        AppSession app = AppSession.LoggedIn(phone);
        app.Do("tap SmallToolBtn");
        // HospitalToolsItem2 only appears once the small tools page is open.
        Assert.Contains("HospitalToolsItem2", app.Show());
        return app;
    }

    /// <summary>Opens PAGE's input panel, enters VALUE (the date stays today) and confirms.</summary>
    static void Record(AppSession app, string page, string value)
    {
        app.Do("tap " + page + "/RecordBtn");
        // A null value leaves the input empty, which is how the refusal of an empty entry is
        // tested.
        if (value != null) app.Do("type " + page + "/InputPanel/Number " + value);
        app.Do("tap " + page + "/InputPanel/ConfirmBtn");
    }

    /// <summary>Taps the calculator's button: the due date shown is stored if it is in the app's range, else the profile's stays KEPT.</summary>
    static string SetsTheDueDate(AppSession app, Account user, string kept)
    {
        // The due date shown by the calculator is read off the screen before the tap.
        string due = System.Text.RegularExpressions.Regex.Match(app.Show(), "DueDate \"([0-9-]+)\"").Groups[1].Value;
        double days = (DateTime.Parse(due) - DateTime.Today).TotalDays;
        // It is accepted only between today and 259 days on, inclusive. Otherwise the prompt
        // refuses it and the profile keeps its old date.
        bool right = days >= 0 && days <= 259;
        app.Do("tap CalculateDate/SetDueDateBtn");
        Assert.Contains(right ? "设置预产期成功~" : "抱歉！合理的预产期应该在今天到", app.Show());
        Store store = TestServer.Get().Store;
        lock (store.Lock) Assert.Equal(right ? due : kept, user["due_date"]);
        // The profile's current due date is returned, so a later call can pass it as the kept
        // value.
        return right ? due : kept;
    }

    /// <summary>The player's log (read as it comes) holds TEXT within a few seconds.</summary>
    static void Logged(AppSession app, string text)
    {
        // SpinUntil polls the log for up to 5000 ms and fails with the missing text.
        Assert.True(System.Threading.SpinWait.SpinUntil(() => app.Log.Contains(text), 5000), "not logged: " + text);
    }

    static int Stored(Account user, string kind)
    {
        Store store = TestServer.Get().Store;
        // Counts the user's records of the given kind in the store, under its lock.
        lock (store.Lock) return store.Of(kind, user).Count;
    }

    [Fact]
    public void ContractionsAreTimedStoredAndListedWithTheirInterval()
    {
        Account user;
        using (AppSession app = OnSmallTools(out user))
        {
            app.Do("tap HospitalToolsItem2/ContractionBtn");
            app.Do("tap GongSuoJiLu/Scroll/Content/RecordBtn");
            // The first tap starts a contraction, and the button switches to its end label.
            Assert.Contains("RecordBtn\n          Text \"结束\"", app.Show());
            // The second tap ends the first, very short contraction, and the third starts a second
            // one.
            app.Do("tap GongSuoJiLu/Scroll/Content/RecordBtn");
            app.Do("tap GongSuoJiLu/Scroll/Content/RecordBtn");
            // The 70-second wait makes the second contraction last over a minute.
            app.Do("wait 70");
            app.Do("tap GongSuoJiLu/Scroll/Content/RecordBtn");
            string shown = app.Show();
            // Newest first: the second contraction shows 1 minute with a 0-minute interval. The
            // first shows "-" because nothing came before it.
            Assert.Matches("Continue \"1分\\d+秒\"\n\\s*Space \"0分\\d+秒\"[\\s\\S]*Continue \"0分\\d+秒\"\n\\s*Space \"-\"", shown);
            Assert.Contains("记录成功~", shown);
            Assert.Equal(2, Stored(user, "contractions"));

            app.Do("back");
            app.Do("tap HospitalToolsItem2/ContractionBtn");
            shown = app.Show();
            // Splitting on GSJLTime gives one more piece than there are matches, so minus one
            // counts the listed records.
            Assert.Equal(2, shown.Split("GSJLTime").Length - 1);
            Assert.Matches("Continue \"1分\\d+秒\"\n\\s*Space \"0分\\d+秒\"[\\s\\S]*Continue \"0分\\d+秒\"\n\\s*Space \"-\"", shown);
        }
    }

    [Fact]
    public void FetalMovementsCountOncePerFiveMinutesOverAnHour()
    {
        Account user;
        using (AppSession app = OnSmallTools(out user))
        {
            app.Do("tap HospitalToolsItem2/FetalMoveBtn");
            app.Do("tap TaiDongJiLu/Scroll/Content/RecordBtn");
            // The first tap starts the hour. This tap counts 1, and the next one, inside five
            // minutes, is not counted.
            app.Do("tap TaiDongJiLu/Scroll/Content/RecordBtn");
            app.Do("tap TaiDongJiLu/Scroll/Content/RecordBtn");
            Assert.Contains("RecordBtn\n          Text \"1\"", app.Show());
            app.Do("wait 300");
            // Five minutes later a tap counts again, making 2.
            app.Do("tap TaiDongJiLu/Scroll/Content/RecordBtn");
            Assert.Contains("RecordBtn\n          Text \"2\"", app.Show());
            // The hour runs out, and the count of 2 is sent and judged low.
            app.Do("wait 3600");
            string shown = app.Show();
            Assert.Contains("Space \"2\"", shown);
            Assert.Contains("胎动次数偏低", shown);
            Store store = TestServer.Get().Store;
            lock (store.Lock) Assert.Equal("2", Store.Text(store.Of("fetal_moves", user).Single()["move_count"]));

            // a second hour with four movements: the verdict judges the count that was sent
            app.Do("tap TaiDongJiLu/Scroll/Content/RecordBtn");
            // Four taps five minutes apart count 4 and use 1200 s of the hour. The wait after them
            // ends it.
            for (int i = 0; i < 4; i++)
            {
                app.Do("tap TaiDongJiLu/Scroll/Content/RecordBtn");
                app.Do("wait 300");
            }
            app.Do("wait 3600");
            shown = app.Show();
            Assert.Contains("胎动正常", shown);
            Assert.Matches("Space \"4\"\n\\s*Status \"正常\"", shown);

            app.Do("back");
            app.Do("tap HospitalToolsItem2/FetalMoveBtn");
            shown = app.Show();
            // The reopened list comes from the server. It shows today's start, and the first hour
            // is marked abnormal.
            Assert.Contains("Start \"" + DateTime.Today.ToString("yyyy-MM-dd") + "\"", shown);
            Assert.Contains("Status \"异常\"", shown);
        }
    }

    [Fact]
    public void FetalHeartRefusesAnEmptyCountAndListsTheNewestFirst()
    {
        Account user;
        using (AppSession app = OnSmallTools(out user))
        {
            app.Do("tap HospitalToolsItem2/FetalHeartBtn");
            // An empty fetal-heart entry is refused with a prompt and nothing is stored.
            Record(app, "Taixinjilu", null);
            Assert.Contains("抱歉，您输入的胎心不合理~", app.Show());
            app.Do("tap YesBut");
            Assert.Equal(0, Stored(user, "fetal_hearts"));
            Record(app, "Taixinjilu", "140");
            // The 170 reading is out of range, which raises the notice and marks it for attention.
            // The list puts the newest reading first.
            Record(app, "Taixinjilu", "170");
            string shown = app.Show();
            Assert.Contains("胎心异常，建议宝妈重新监测或咨询医生哟！", shown);
            Assert.Matches("Number \"170\"\n\\s*Status \"注意\"[\\s\\S]*Number \"140\"\n\\s*Status \"正常\"", shown);
            Assert.Equal(2, Stored(user, "fetal_hearts"));
            // two readings out of range within ten minutes
            Record(app, "Taixinjilu", "100");
            // The 100 reading is the second out-of-range value within ten minutes, so the panel
            // shows the urgent advice.
            Assert.Contains("Info \"胎儿胎心异常，建议立刻去医院就诊!\"", app.Show());
        }
    }

    [Fact]
    public void ChartsGetTheStoredRecordsAndBellyIsKeptApartFromFundalHeight()
    {
        Account user;
        using (AppSession app = OnSmallTools(out user))
        {
            // 100 days before the due date: 180 days of pregnancy, week 25 + 5 days, month 7 (belly 82~94)
            app.Do("tap HospitalToolsItem2/WeightBtn");
            // The weight chart places the point at x 25.5 for 25 weeks plus 5 days.
            Record(app, "ToolGraphWeight", "60.5");
            string shown = app.Show();
            Assert.Contains("[用户体重: (25.5,60.5)]", shown);
            Assert.Contains("最近体重： 怀孕25周+5天, 体重60.5KG", shown);
            app.Do("tap ToolGraphWeight/BackBtn");

            app.Do("tap HospitalToolsItem2/FundalHeightBtn");
            Record(app, "ScoreRenShen", "26");
            shown = app.Show();
            // The fundal-height chart uses the whole week, 25, as its x value.
            Assert.Contains("[用户宫高: (25,26)]", shown);
            Assert.Contains("您当前的宫高是在正常范围内哟！", shown);
            app.Do("tap ScoreRenShen/BackBtn");

            app.Do("tap HospitalToolsItem2/BellyBtn");
            // The belly page starts with no cells, so the one cell found later is the new 96
            // entry.
            Assert.DoesNotContain("NewFuWeiCell", app.Show());
            Record(app, "ScoreFuWei", "96");
            shown = app.Show();
            // 96 is above the month-7 range of 82~94, so it is rated high.
            Assert.Contains("您的腹围偏高", shown);
            Assert.Single(shown.Split('\n'), l => l.Contains("NewFuWeiCell"));
            Assert.Matches("Number \"96\"\n\\s*Status \"偏高\"", shown);

            app.Do("back");
            app.Do("tap HospitalToolsItem2/FundalHeightBtn");
            // Reopened, the fundal-height chart still shows only 26, so the belly entry was not
            // stored with it.
            Assert.Contains("[用户宫高: (25,26)]", app.Show());
        }
    }

    [Fact]
    public void SmallToolsReadTheDueDateAndTheEditorsLists()
    {
        Account user;
        using (AppSession app = OnSmallTools(out user))
        {
            app.Do("tap HospitalToolsItem2/CheckBtn");
            string shown = app.Show();
            Assert.Contains("Name \"第4次产检 孕28周\"", shown);
            // Due in 100 days means day 180 of 280. Week 28 starts on day 196, 16 days later,
            // which is 100 − 12 × 7.
            Assert.Contains("Time \"" + DateTime.Today.AddDays(100 - 12 * 7).ToString("yyyy-MM-dd"), shown);
            app.Do("back");

            app.Do("tap HospitalToolsItem2/BChaoBtn");
            app.Do("tap BChaoDan/Weeks/Content/20");
            shown = app.Show();
            Assert.Contains("Time \"20周B超单正常范围\"", shown);
            // The scan reference for the chosen week shows its normal values; week 06 then shows
            // its own range.
            Assert.Contains("Value \"4.88±0.58\"", shown);
            app.Do("tap BChaoDan/Weeks/Content/06");
            Assert.Contains("Value \"2.0~3.0\"", app.Show());
            app.Do("tap BChaoDan/Other/Items/OtherValue");
            // The "other" item opens a web view by knowledge code rather than by id.
            Logged(app, "StartWebViewFromAndroid(\"Canvas\", \"RecieveMessageFormMobile\", \"StartWebViewId\", \"http://app.example/webservice/viewKnowledge?code=T2001\"");
            app.Do("back");

            app.Do("tap HospitalToolsItem2/YunTongBtn");
            Assert.Contains("Title \"孕酮记录\"", app.Show());
            app.Do("tap YunTong/BackBtn");
            app.Do("tap HospitalToolsItem2/MusicBtn");
            // The music button only sends a native call with the number 3, which the log shows.
            Logged(app, "PushPlayMusicViewFromAndroid(\"Canvas\", \"RecieveMessageFormMobile\", \"PushPlayMusicViewId\", 3)");

            // the calculator (first day of the last period + 9 months 7 days): January, then a later month; a due date is
            // set on the profile only if it falls between today and 259 days on (on a December day: refused, then set)
            app.Do("tap HospitalToolsItem1/DueDateBtn");
            app.Do("tap DatePicker/Month/Content/DateText");
            // The first month in the picker is January, and January 1 plus 9 months and 7 days
            // gives October 8 of this year.
            Assert.Contains("DueDate \"" + DateTime.Today.Year + "-10-08\"", app.Show());
            // The kept value starts as the due date set by OnSmallTools.
            string kept = DateTime.Today.AddDays(100).ToString("yyyy-MM-dd");
            kept = SetsTheDueDate(app, user, kept);
            // Dragging the month picker moves it to a later month. The second check uses whatever
            // the first one left on the profile.
            app.Do("drag DatePicker/Month 0 300");
            SetsTheDueDate(app, user, kept);
        }
    }

    [Fact]
    public void ToolsThatNeedADueDateAskForItFirst()
    {
        Account user;
        using (AppSession app = OnSmallTools(out user, null, false))
        {
            foreach (string tool in new[] { "CheckBtn", "FetalHeartBtn", "WeightBtn", "FundalHeightBtn", "BellyBtn", "YunTongBtn" })
            {
                app.Do("tap HospitalToolsItem2/" + tool);
                // Each of these tools asks for a due date first, and back closes the prompt.
                Assert.Contains("请先设置您的预产期~", app.Show());
                app.Do("back");
            }
            app.Do("tap HospitalToolsItem2/CheckBtn");
            app.Do("tap YesBut");
            // Confirming the prompt opens the due-date page.
            Assert.Contains("SetBabyDateActivity", app.Show());
            app.Do("back");
            app.Do("tap HospitalToolsItem2/ContractionBtn");
            // The contraction timer opens without a due date.
            Assert.Contains("GongSuoJiLu", app.Show());
        }
        // With a due date but no weight and height, the weight tool asks for body data instead,
        // and confirming opens the personal center page.
        using (AppSession app = OnSmallTools(out user, 100, false))
        {
            app.Do("tap HospitalToolsItem2/WeightBtn");
            Assert.Contains("请先前往个人中心设置您的身高体重~", app.Show());
            app.Do("tap YesBut");
            Assert.Contains("PersonCenterMoreActivity", app.Show());
        }
    }
}
