/*
 * Checks the prevention hub: its article lists, search, favourites, ask-an-expert, the
 * baby-by-week page and the links that open web views. A session is logged in as a fresh account
 * whose pregnancy status and due date are set in the shared store first. Some pages render
 * natively and are checked through Show. Others leave only native calls or web-view URLs in the
 * player's log, and those are polled through Logged. Server-side effects such as saved favourites,
 * questions and uploaded images are then read back from the store under its lock.
 */
using System.Linq;
using ServerStandIn;
using Xunit;

/// <summary>The prevention hub, ask an expert, articles, search, detail pages and favourites.</summary>
public class PreventionTests
{
    /// <summary>A session logged in as a new account in pregnancy status STATUS (2 preparing, 3 pregnant, 4 born), on the main screen.</summary>
    static AppSession WithStatus(string status, out string phone)
    {
        phone = Accounts.Register("abc12345");
        Store store = TestServer.Get().Store;
        lock (store.Lock)
        {
            store.ByPhone(phone)["pregnant_status"] = status;
            // The due date is fixed, and the hub test expects that exact date inside a web-view
            // URL.
            store.ByPhone(phone)["due_date"] = "2027-03-01";
        }
        return AppSession.LoggedIn(phone);
    }

    /// <summary>The player's log (its standard error, read as it comes) holds TEXT within a few seconds.</summary>
    static void Logged(AppSession app, string text)
    {
        // The log is polled at most 50 times, 100 ms apart, so about five seconds. The final
        // assert then reports the whole log if the text never appeared.
        for (int i = 0; i < 50 && !app.Log.Contains(text); i++) System.Threading.Thread.Sleep(100);
        Assert.Contains(text, app.Log);
    }

    [Fact]
    public void ArticleListCollectSearchAndDetail()
    {
        using (AppSession app = WithStatus("2", out string phone))
        {
            app.Do("tap MainUiPreVention");
            app.Do("tap Healthy/Btn");
            app.Do("tap BeiyunchangshiBtn");
            string shown = app.Show();
            Assert.Contains("备孕前要做哪些准备", shown);
            Assert.Contains("备孕期间的作息", shown);
            Assert.DoesNotContain("叶酸", shown);
            app.Do("tap knowledgeBaseListCell/CollectBtn");
            Assert.Contains("已收藏", app.Show());
            Store store = TestServer.Get().Store;
            // The favourite saved on the server is article 101, the first cell in the list.
            lock (store.Lock) Assert.Equal("101", Store.Text(store.Of("collections", store.ByPhone(phone)).Single()["id"]));

            app.Do("tap knowledgeBaseListActivity/SearchBtn");
            Assert.Contains("Placeholder \"备孕常识\"", app.Show());
            app.Do("type SocialSearch/Search 作息");
            app.Do("tap SocialSearch/SearchBtn");
            shown = app.Show();
            // Only the text after the SocialSearch node is searched, so the article list behind
            // the search page is not matched.
            Assert.Contains("备孕期间的作息", shown.Substring(shown.IndexOf("SocialSearch")));
            Assert.DoesNotContain("备孕前要做哪些准备", shown.Substring(shown.IndexOf("SocialSearch")));
            app.Do("tap SocialSearch/List/Viewport/Content/HealthyNormalListItem");
            shown = app.Show();
            Assert.Contains("KnowledgeDetail", shown);
            Logged(app, "viewKnowledge?id=102&fontSize=");

            // the list opened again marks the favourite from the server; tapping it again removes it
            for (int i = 0; i < 3; i++) app.Do("back");
            // Three backs close the detail, the search page and the list, which returns to the
            // page that has the category button.
            app.Do("tap BeiyunchangshiBtn");
            // The regex ties the favourite label to the cell of the first article, as rebuilt from
            // the server's favourites.
            Assert.Matches("准备\"[^\"]*\"作者：王医生\"\\s*CollectBtn\\s*Text \"已收藏\"", app.Show());
            app.Do("tap knowledgeBaseListCell/CollectBtn");
            Assert.DoesNotContain("已收藏", app.Show());
            lock (store.Lock) Assert.Empty(store.Of("collections", store.ByPhone(phone)));
        }
    }

    [Fact]
    public void AskAnExpertWithAPhotoThenMineListsIt()
    {
        // A GUID in the file name gives each run its own temp file.
        string photo = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ask-" + System.Guid.NewGuid().ToString("N") + ".jpg");
        System.IO.File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
        using (AppSession app = WithStatus("3", out string phone))
        {
            app.Do("tap MainUiPreVention");
            app.Do("tap ExpertsAnswer/Btn");
            Assert.Contains("孕早期总是犯困正常吗", app.Show());
            app.Do("tap Tabs/Experts");
            string shown = app.Show();
            // The Experts tab filters the list, so the question from the first tab is gone.
            Assert.DoesNotContain("孕早期总是犯困正常吗", shown);
            Assert.Contains("唐筛高风险需要做羊穿吗", shown);

            app.Do("tap AskBtn");
            app.Do("tap ExpertsBtn");
            app.Do("type ExpertsAnswerAsk/Symptoms 孕32周腿抽筋");
            app.Do("tap ExpertsAnswerAsk/SubmitBtn");
            // Submitting with symptoms but no detail is refused with a prompt, and the ask page
            // stays open.
            Assert.Contains("请填写您的症状详情", app.Show());
            app.Do("wait 3");
            app.Do("tap Images/AddBtn");
            // This answers the pending picker request 0 with a JSON array holding the photo path.
            // Backslashes are turned into slashes so the JSON string needs no escapes.
            app.Do("answer 0 [\"" + photo.Replace("\\", "/") + "\"]");
            Assert.Contains("ThroughUploadImage", app.Show());
            app.Do("type ExpertsAnswerAsk/Detail 晚上睡觉时小腿抽筋，需要补钙吗");
            app.Do("tap ExpertsAnswerAsk/SubmitBtn");
            shown = app.Show();
            Assert.DoesNotContain("ExpertsAnswerAsk", shown);
            Assert.Contains("孕32周腿抽筋", shown);
            app.Do("tap Tabs/Mine");
            Assert.Contains("孕32周腿抽筋", app.Show());
            app.Do("tap ExpertsAnswerMine/List/Viewport/Content/ExpertsAnswerCell");
            Logged(app, "PushToExpertsAnswerContentToAndroid");
            Logged(app, "\"zhuiwen\"");

            Store store = TestServer.Get().Store;
            lock (store.Lock)
            {
                var q = store.Of("en_questions", store.ByPhone(phone)).Single();
                Assert.Equal("2", Store.Text(q["type"]));
                // The images field holds an upload id followed by a comma. For example "abc,"
                // becomes "abc.jpg", which must be a key in the server's files.
                Assert.True(store.Files.ContainsKey(Store.Text(q["images"]).TrimEnd(',') + ".jpg"));
            }
        }
    }

    [Fact]
    public void PreventionHubBabyByWeekDiseasesMumAndHealthy()
    {
        using (AppSession app = WithStatus("3", out string phone))
        {
            app.Do("tap MainUiPreVention");
            app.Do("tap NumberBaby/Btn");
            string shown = app.Show();
            // The current week is read from the page itself rather than computed, so later checks
            // follow whatever week the app derives.
            string week = System.Text.RegularExpressions.Regex.Match(shown, "Week \"(\\d+)\"").Groups[1].Value;
            Assert.Contains("Value \"孕" + week + "周\"", shown);
            app.Do("tap MainUI/Header/RightBtn");
            Assert.Contains("Value \"孕" + (int.Parse(week) + 1) + "周\"", app.Show());
            app.Do("tap MainUI/Header/ChooseWeekBtn");
            app.Do("tap ChooseWeek/Group/WeekBut");
            app.Do("tap ChooseWeek/EnsureBtn");
            shown = app.Show();
            // The first week button picks week 0, and the page then has no Item2.
            Assert.Contains("Value \"孕0周\"", shown);
            Assert.DoesNotContain("Item2", shown);
            app.Do("tap MainUI/Header/CloseBtn");

            app.Do("tap BabyPrevention/Btn");
            app.Do("tap NewDiseasePrevent/Tabs/GanRan");
            // The due date in this URL comes from the profile set in WithStatus. Tapping the
            // GanRan tab then loads the K10004 list.
            Logged(app, "[webview] http://content.example//webservice/knowledgeListByTimeAxisVersionTwo?type_code=K10001&due_date=2027-03-01");
            Logged(app, "type_code=K10004");
            app.Do("tap NewDiseasePrevent/CloseBtn");

            app.Do("tap MomChange/Btn");
            Logged(app, "knowledgeHorizontalByWeekVersionTwo?typeCode=K102\\u0026week=" + week);
            app.Do("tap Consulation/Btn");
            Logged(app, "StartCustomerServiceChatFromAndroid");

            app.Do("tap Healthy/Btn");
            app.Do("tap MeirirenwuBtn");
            Logged(app, "knowledgeListByTimeAxisVersionTwo?type_code=K2011");
            app.Do("tap YunqiyingyangBtn");
            // This category renders natively: the page title comes before the article's title.
            Assert.Matches("Title \"孕期营养\"[\\s\\S]*Title \"孕期营养：每天喝多少牛奶\"", app.Show());
            app.Do("tap knowledgeBaseListCell");
            Logged(app, "StartWebViewFromAndroid(\"Canvas\", \"RecieveMessageFormMobile\", \"StartWebViewId\", \"http://content.example/webservice/viewKnowledge?id=201\"");
        }
    }

    [Fact]
    public void MyFavouritesListRemoveAndOpen()
    {
        string phone = Accounts.Register("abc12345");
        string login = Accounts.Post("login", "{\"phone\":\"" + phone + "\",\"password\":\"abc12345\"}");
        var data = System.Text.Json.Nodes.JsonNode.Parse(login)["data"];
        foreach (string kid in new[] { "101", "201" })
            Accounts.Post("addCollection", "{\"userid\":\"" + data["userid"] + "\",\"token\":\"" + data["token"] + "\",\"kid\":\"" + kid + "\",\"type\":\"1\"}");
        using (AppSession app = AppSession.LoggedIn(phone))
        {
            app.Do("tap BackImage/BackBtn");
            app.Do("tap LoginSuccessContent/CollectionBtn");
            // Article 201's title comes before 101's in the list.
            Assert.Matches("孕期营养：每天喝多少牛奶[\\s\\S]*备孕前要做哪些准备", app.Show());
            // The remove button on the first cell drops article 201.
            app.Do("tap NewCollectionCell/RemoveBtn");
            Assert.DoesNotContain("孕期营养", app.Show());
            app.Do("tap NewCollectionCell");
            Logged(app, "StartWebViewFromAndroid(\"Canvas\", \"RecieveMessageFormMobile\", \"StartWebViewId\", \"http://content.example/webservice/viewKnowledge?id=101\"");
        }
        Store store = TestServer.Get().Store;
        // After the session ends, the server holds only the favourite for 101.
        lock (store.Lock) Assert.Equal("101", Store.Text(store.Of("collections", store.ByPhone(phone)).Single()["id"]));
    }
}
