/*
 * Drives the app through logged-in sessions to check the daily must-do list, the prenatal music
 * player and the update notice. Each test registers a fresh account and edits its record in the
 * shared server store under the store's lock. It then sends tap, drag, type and wait commands and
 * reads the rendered screen tree with Show. Results are checked on three sides: the screen text,
 * files in the session's data folder, and the player log where native calls appear. The version
 * test adds a record to the shared store and removes it in a finally block, so the record exists
 * only while that test runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using ServerStandIn;
using Xunit;

/// <summary>The daily must-do, prenatal music, the version check.</summary>
public class MustDoTests
{
    /// <summary>A member in pregnancy week 20, day 3 (the week of content.json's push items), logged in on the main screen.</summary>
    static AppSession MemberInWeek20Day3()
    {
        string phone = Accounts.Register("abc12345");
        Store store = TestServer.Get().Store;
        // Due date is today + (280 − 143) = today + 137 days, so on a 280-day count the member is
        // 143 days in, which is week 20 day 3. The lock is held so the edit does not overlap the
        // server's own use of the store.
        lock (store.Lock) store.ByPhone(phone)["due_date"] = DateTime.Today.AddDays(280 - (20 * 7 + 3)).ToString("yyyy-MM-dd");
        return AppSession.LoggedIn(phone);
    }

    [Fact]
    public void MustDoShowsTheDaysItemsMarksOneDoneOpensItsDetailAndPicksOtherDays()
    {
        using (AppSession app = MemberInWeek20Day3())
        {
            string main = app.Show();
            // The main screen's badges give the item counts for that day: two must-do items and
            // one in the recipes tab.
            Assert.Contains("MustDoNumber \"2\"", main);
            Assert.Contains("RecipesNumber \"1\"", main);
            app.Do("tap MustDoBtn");
            string list = app.Show();
            Assert.Contains("\"补充叶酸和钙\"", list);
            Assert.Contains("\"散步三十分钟\"", list);

            app.Do("tap NewMustDoCell/Done");
            Assert.Contains("您确定完成此项了吗？", app.Show());
            app.Do("tap YesBut");
            // Confirming writes the completion into the session's local prefs file as today's date
            // joined to the item code with "*".
            Assert.Contains(DateTime.Now.ToString("yyyy-MM-dd") + "*K2031", File.ReadAllText(Path.Combine(app.DataDir, "PlayerPrefs.json")));
            app.Do("tap NewMustDoCell/Done");
            // A second tap on the same cell gives no prompt, because the item is already marked
            // done for today.
            Assert.DoesNotContain("您确定完成此项了吗？", app.Show());   // done already
            app.Do("tap NewMustDoCell");   // its detail: the phone's web view (checked in the log below)

            app.Do("wait 2");   // the pickers have scrolled to today
            // Dragging the day picker 100 units left moves it one day forward, so the list shows
            // the next day's items.
            app.Do("drag DayPicker -100 0");
            string tomorrow = app.Show();
            Assert.Contains("\"数一数胎动\"", tomorrow);
            Assert.DoesNotContain("补充叶酸和钙", tomorrow);
            app.Do("tap NewMustDoCell/Done");
            Assert.DoesNotContain("您确定完成此项了吗？", app.Show());   // a future day
            app.Do("drag WeekPicker -131 0");
            Assert.Contains("\"准备待产包\"", app.Show());
            // The earlier tap on the cell shows up here as a native web-view call whose URL
            // carries the same item code, K2031.
            Assert.Contains("StartWebViewFromAndroid(\"Canvas\", \"RecieveMessageFormMobile\", \"StartWebViewId\", \"http://knowledge.example/webservice/kpushDetail?id=K2031\"", app.Log);
        }
    }

    [Fact]
    public void MusicFromTheMustDoDownloadsItsAudioIntoTheDataFolderAndPlaysIt()
    {
        using (AppSession app = MemberInWeek20Day3())
        {
            app.Do("tap MustDoBtn");
            app.Do("tap RecipesBtn");
            Assert.Contains("\"胎教音乐：摇篮曲\"", app.Show());
            app.Do("tap NewMustDoCell");
            string music = app.Show();
            Assert.Contains("TaiJiaoYinyue", music);
            Assert.Contains("Name \"摇篮曲\"", music);
            Assert.Contains("Author \"勃拉姆斯\"", music);
            // The audio file is missing before playback, so the equality check below proves that
            // the play tap downloaded it.
            Assert.False(File.Exists(Path.Combine(app.DataDir, "files", "yaolanqu.mp3")));

            app.Do("tap TaiJiaoMusicCell/PlayBtn");
            Store store = TestServer.Get().Store;
            byte[] served;
            lock (store.Lock) served = store.Files["yaolanqu.mp3"].Bytes;
            // The downloaded bytes must match the server's stored file exactly.
            Assert.Equal(served, File.ReadAllBytes(Path.Combine(app.DataDir, "files", "yaolanqu.mp3")));
            app.Do("wait 10");
            app.Do("tap TaiJiaoMusicCell/PlayBtn");
            // The regex takes the seconds after "00:", so it expects the position to still be
            // under a minute.
            string paused = Regex.Match(app.Show(), "PlayTime \"00:(\\d+)\"").Groups[1].Value;
            Assert.True(int.Parse(paused) >= 10);   // the three-minute song plays on until it is paused
            app.Do("wait 10");
            // After ten more seconds the time is unchanged, which shows the pause holds.
            Assert.Contains("PlayTime \"00:" + paused + "\"", app.Show());
        }
    }

    /// <summary>Logs in on the login page (after the guide) and returns what shows.</summary>
    static string LogIn(AppSession app, string phone)
    {
        // The guide may or may not show, depending on the data folder, so SkipBtn is tapped only
        // when it is present.
        if (app.Show().Contains("SkipBtn")) app.Do("tap SkipBtn");
        app.Do("type LoginUI/Phone " + phone);
        app.Do("type LoginUI/Password abc12345");
        app.Do("tap LoginUI/LoginBtn");
        return app.Show();
    }

    [Fact]
    public void AnOlderAppShowsTheUpdateNoticeAfterLoginUntilItIsPutOff()
    {
        string phone = Accounts.Register("abc12345");
        Store store = TestServer.Get().Store;
        JsonObject newer = new JsonObject { ["version_code"] = 101, ["version_name"] = "1.0.1", ["pub_date"] = "2026-12-20", ["version_desc"] = "修复问题", ["is_require"] = "0" };
        lock (store.Lock) store.Of("versions").Add(newer);
        try
        {
            string data;
            using (AppSession app = new AppSession())
            {
                data = app.DataDir;
                string notice = LogIn(app, phone);
                Assert.Contains("VersionView", notice);
                Assert.Contains("Name \"1.0.1\"", notice);
                app.Do("tap IgnoreBtn");
                Assert.DoesNotContain("VersionView", app.Show());
            }
            // The same data folder is reused, so whatever IgnoreBtn saved carries over and the
            // notice stays hidden after a new login.
            using (AppSession again = new AppSession(data))
                Assert.DoesNotContain("VersionView", LogIn(again, phone));
        }
        finally
        {
            // Removing the record lets other tests on the shared server see no newer version.
            lock (store.Lock) store.Of("versions").Remove(newer);
        }
    }
}
