using System.Linq;
using System.Text.Json.Nodes;
using ServerStandIn;
using Xunit;

/// <summary>Entertainment and news, the shopping mall, friends, messages and chat.</summary>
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
            Assert.Contains("备孕检查须知", shown);
            Assert.DoesNotContain("孕期瑜伽入门", shown);
            app.Do("tap Tabs/HuaiyunBtn");
            shown = app.Show();
            Assert.Contains("孕期瑜伽入门", shown);
            Assert.DoesNotContain("备孕检查须知", shown);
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
    public void FriendsSearchByPhoneAddBackKeepANoteBlacklistAndDelete()
    {
        Account a = User(Accounts.Register("abc12345"), "小红");
        string phone = Accounts.Register("abc12345");
        Account b = User(phone, "小明");
        As(a, "addFriend", ",\"friend_id\":\"" + b.Id + "\"");
        using (AppSession app = AppSession.LoggedIn(phone))
        {
            app.Do("tap BackImage/BackBtn");
            app.Do("tap LoginSuccessContent/FriendBtn");
            Assert.DoesNotContain("NewFriendCell", app.Show());
            app.Do("tap AddBtn");
            app.Do("tap SearchBtn");
            Assert.Contains("搜索信息不能为空", app.Show());
            app.Do("type AddFriendActivity/Phone " + a["phone"]);
            app.Do("tap SearchBtn");
            Assert.Contains("Name \"小红\"", app.Show());
            app.Do("tap FriendCell(Clone)/Bg");
            app.Do("tap OperationBtn");
            Assert.Contains("您已成功发送添加好友申请", app.Show());
            app.Do("back");
            app.Do("back");
            Assert.Contains("Name \"小红\"", app.Show());
            app.Do("tap NewFriendCell(Clone)/Bg");
            app.Do("tap RemarkBtn");
            app.Do("type DialogSaveInputField/InputField 红红");
            app.Do("tap YesBut");
            app.Do("tap BlackBtn");
            string shown = app.Show();
            Assert.Contains("Name \"红红\"", shown);
            Assert.Contains("移出黑名单", shown);
            app.Do("tap OperationBtn");
            Assert.Contains("确定删除好友“红红”吗？", app.Show());
            app.Do("tap Panel/OkBtn");
            Assert.Contains("加为好友", app.Show());
        }
        Assert.Contains("\"list\":[]", As(a, "getFriendList", ""));
        Assert.Contains("\"is_black\":\"1\"", As(b, "searchFriend", ",\"phone\":\"" + a["phone"] + "\""));
    }

    [Fact]
    public void MessageHubListsTheConversationsSentFromThePhoneAndTheSystemNotices()
    {
        var (a, b) = Friends();
        Store store = TestServer.Get().Store;
        lock (store.Lock)
            store.Of("notice", b).Add(new JsonObject { ["msg_type"] = "1", ["ConversationType"] = 1, ["Content"] = "您的孕期档案已建立", ["SendTime"] = "2026-12-01 09:00" });
        using (AppSession app = AppSession.LoggedIn(b["phone"]))
        {
            app.Do("tap BackImage/BackBtn");
            app.Do("tap LoginSuccessContent/FriendBtn");
            app.Do("tap NewFriendCell(Clone)/Bg");
            app.Do("tap SendMsgBtn");
            Assert.StartsWith("answered StartChatInterfaceFromAndroid", app.Do("answer 0 {\"Content\":\"你好，小红\"}"));
            app.Do("back");
            app.Do("back");
            app.Do("tap Tabs/MessageToggle");
            string shown = app.Show();
            Assert.Contains("Title \"系统消息\"", shown);
            Assert.Contains("您的孕期档案已建立", shown);
            Assert.Contains("Name \"小红\"", shown);
            Assert.Contains("LastMsg \"你好，小红\"", shown);
            app.Do("tap MessageItem(Clone)");
            shown = app.Show();
            Assert.Contains("Msg \"你好，小红\"", shown);
            Assert.DoesNotContain("hahaha", shown);
            app.Do("type Bottom/Input 明天一起去产检吗");
            app.Do("tap Bottom/SendBtn");
            Assert.Contains("Msg \"明天一起去产检吗\"", app.Show());
            app.Do("tap MessageActivity/BackBtn");
            app.Do("back");
            app.Do("tap Tabs/LoginToggle");
            app.Do("tap Tabs/MessageToggle");
            Assert.Contains("LastMsg \"明天一起去产检吗\"", app.Show());
            LogHas(app, "SendMessageToAndroid");
        }
    }
}
