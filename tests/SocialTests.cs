using System.Linq;
using System.Text.Json.Nodes;
using ServerStandIn;
using Xunit;

/// <summary>J23 entertainment and news, J25 shopping mall, J26 friends, J27 messages and chat.</summary>
public class SocialTests
{
    static Account User(string phone, string nickname = null)
    {
        Store store = TestServer.Get().Store;
        lock (store.Lock)
        {
            Account a = store.ByPhone(phone);
            if (nickname != null) a["nickname"] = nickname;
            return a;
        }
    }

    /// <summary>A call to the server as this account (its current session).</summary>
    static string As(Account a, string endpoint, string fields)
    {
        return Accounts.Post(endpoint, "{\"userid\":\"" + a.Id + "\",\"token\":\"" + a.Token + "\"" + fields + "}");
    }

    /// <summary>Two registered accounts that are friends: each applied to the other.</summary>
    static (Account, Account) Friends()
    {
        Account a = User(Accounts.Register("abc12345"), "小红"), b = User(Accounts.Register("abc12345"), "小明");
        As(a, "addFriend", ",\"friend_id\":\"" + b.Id + "\"");
        As(b, "addFriend", ",\"friend_id\":\"" + a.Id + "\"");
        return (a, b);
    }

    /// <summary>The player's log (read as it comes) holds this text within a few seconds.</summary>
    static void LogHas(AppSession app, string text)
    {
        for (int i = 0; i < 50 && !app.Log.Contains(text); i++) System.Threading.Thread.Sleep(100);
        Assert.Contains(text, app.Log);
    }

    [Fact]
    public void EntertainmentPanelOpensVideosByTypeAndTheNewsButtonThePagedNews()
    {
        using (AppSession app = AppSession.LoggedIn(Accounts.Register("abc12345")))
        {
            app.Do("drag Gallery -100 0");
            app.Do("drag Gallery -100 0");
            app.Do("tap Gallery");
            Assert.Contains("EntertainmentActivity", app.Show());
            app.Do("tap Scroll/Content/Radio");
            app.Do("tap FashionMom/GoBtn");
            app.Do("tap Baomihui/GoBtn");
            app.Do("tap Scroll/Content/Video");
            string shown = app.Show();
            string preparing = shown.Substring(shown.IndexOf("NewVideoFragment1"), shown.IndexOf("NewVideoFragment2") - shown.IndexOf("NewVideoFragment1"));
            Assert.Contains("备孕检查须知", preparing);
            Assert.DoesNotContain("孕期瑜伽入门", preparing);
            Assert.Contains("孕期瑜伽入门", shown.Substring(shown.IndexOf("NewVideoFragment2")));
            app.Do("tap BabyVideoCell(Clone)/Bg");
            app.Do("tap CloseBtn");
            app.Do("tap EntertainmentActivity/CloseBtn");
            app.Do("tap NewsBtn");
            shown = app.Show();
            Assert.Contains("孕期小报：冬季孕妈防寒", shown);
            Assert.Contains("孕晚期睡姿建议", shown);          // the second item, a row under the first
            Assert.Contains("孕期小报：补钙的正确方法", shown);
            app.Do("tap NewsItem(Clone)/Bg");
            LogHas(app, "[native] RadioStationPlayFormAndroid");
            LogHas(app, "[native] PushToFashionMomViewFormAndroid");
            LogHas(app, "[native] PushToCircleFriendViewFormAndroid");
            LogHas(app, "StartWebViewFromAndroid(\"Canvas\", \"RecieveMessageFormMobile\", \"StartWebViewId\", \"http://video.example/v/3\"");
            LogHas(app, "\"http://service.example/news/121\"");
        }
    }

    [Fact]
    public void ShoppingMallPanelOpensTheShopWithTheMembersId()
    {
        string phone = Accounts.Register("abc12345");
        using (AppSession app = AppSession.LoggedIn(phone))
        {
            for (int i = 0; i < 3; i++) app.Do("drag Gallery -100 0");
            app.Do("tap Gallery");
            Assert.Contains("ShoppingMallActivity", app.Show());
            app.Do("tap Shop/GoBtn");
            Account a = User(phone);
            LogHas(app, "https://shop.example//shop/goShop?userid=" + a.Id + "\\u0026token=" + a.Token);
        }
    }

    [Fact]
    public void FriendRulesOnTheServer()
    {
        var (a, b) = Friends();
        Assert.Contains("\"nickname\":\"小明\"", As(a, "getFriendList", ""));
        Assert.Contains("你们已经是好友了", As(a, "addFriend", ",\"friend_id\":\"" + b.Id + "\""));
        Assert.Contains("该用户不存在", As(a, "addFriend", ",\"friend_id\":\"" + a.Id + "\""));
        Assert.Contains("\"note\":\"明明\"", As(a, "editNote", ",\"friend_id\":\"" + b.Id + "\",\"note\":\"明明\""));
        Assert.Contains("\"description\":\"\"", As(b, "getFriendList", ""));      // a note is the user's own
        lock (TestServer.Get().Store.Lock) b["allow_search"] = "0";
        Assert.Contains("\"list\":[]", As(a, "searchFriend", ",\"phone\":\"" + b["phone"] + "\""));
        As(b, "removeFriend", ",\"friend_id\":\"" + a.Id + "\"");
        Assert.Contains("\"list\":[]", As(a, "getFriendList", ""));
        Assert.Contains("对方不是您的好友", As(a, "editNote", ",\"friend_id\":\"" + b.Id + "\",\"note\":\"x\""));
        // an application that is not answered waits, and the other side gets a friend-application notice
        As(a, "addFriend", ",\"friend_id\":\"" + b.Id + "\"");
        Assert.Contains("\"list\":[]", As(a, "getFriendList", ""));
        Assert.Contains("小红请求添加您为好友", As(b, "getMessageList", ",\"msg_type\":\"4\""));
        Assert.Contains("\"list\":[]", As(b, "getMessageList", ",\"msg_type\":\"1\""));
    }
}
