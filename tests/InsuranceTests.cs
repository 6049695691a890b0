using System;
using System.Linq;
using System.Text.Json.Nodes;
using ServerStandIn;
using Xunit;

/// <summary>The gift policy, my policy, claims.</summary>
public class InsuranceTests
{
    /// <summary>
    /// An ID number the forms accept; the gift test also types one that differs only in its last
    /// character and expects the ID error message for it.
    /// </summary>
    const string IdCard = "11010519491231002X";

    /// <summary>An activated member (a test's own call), logged in: the main screen's reminder opens the agreement; back from it.</summary>
    static AppSession Activated(out string phone)
    {
        // Activation is written into the Store before the session starts, so the login already
        // sees an activated account. In these tests the reminder shows only for an activated
        // account with no policy; the other two tests check for its absence.
        phone = Accounts.Register("abc12345");
        Accounts.Activate(phone);
        AppSession app = AppSession.LoggedIn(phone);
        Assert.Contains("NewRemindView", app.Show());
        app.Do("tap NewRemindView/Panel/EnsureBtn");
        Assert.Contains("AgreementActivity", app.Show());
        app.Do("tap AgreementActivity/BackBtn");
        return app;
    }

    /// <summary>The player's log (read as it comes) shows TEXT, e.g. a call to the phone.</summary>
    static void LogShows(AppSession app, string text)
    {
        // Polls up to 40 times, 50 ms apart (about two seconds), for shell calls that may arrive
        // after the command's own output; the final Assert then reports the whole log.
        for (int i = 0; i < 40 && !app.Log.Contains(text); i++) System.Threading.Thread.Sleep(50);
        Assert.Contains(text, app.Log);
    }

    static void OpenInsurance(AppSession app)
    {
        // The insurance panel is tapped only after the gallery has been dragged by 300 along x;
        // the medical hub is reached with -100 instead.
        app.Do("drag Gallery 300 0");
        app.Do("tap MainUiInsurance(Clone)");
    }

    [Fact]
    public void ReceiveTheGiftPolicyAndViewIt()
    {
        using (AppSession app = Activated(out string phone))
        {
            app.Do("tap InsuranceConsultBtn");
            LogShows(app, "StartCustomerServiceChatFromAndroid");
            OpenInsurance(app);
            app.Do("tap InsuranceActivity/Content/Insurance/ReceiveBtn");
            // Next before the agreement toggle is on must leave the info form closed; only after
            // AgreeTog does Next open it.
            app.Do("tap AgreementActivity/NextBtn");
            Assert.DoesNotContain("InsuranceInfoActivity", app.Show());
            app.Do("tap AgreementActivity/AgreeTog");
            app.Do("tap AgreementActivity/NextBtn");
            app.Do("type InsuranceInfoActivity/Name/Input 王芳");
            app.Do("type InsuranceInfoActivity/DocuNum/Input 110105194912310021");
            Assert.Contains("请填写正确的身份证号码", app.Show());
            app.Do("type InsuranceInfoActivity/DocuNum/Input " + IdCard);
            app.Do("tap InsuranceInfoActivity/CityBtn");
            // The answer command replies, with this JSON, to the request that CityBtn sent to the
            // shell, as the picker would.
            app.Do("answer 0 {\"province\":\"北京市\",\"city\":\"北京市\",\"district\":\"西城区\"}");
            app.Do("type InsuranceInfoActivity/Address/Input 金融街1号");
            app.Do("type InsuranceInfoActivity/Phone/Input " + phone);
            app.Do("tap InsuranceInfoActivity/EnsureBtn");
            string shown = app.Show();
            Assert.Contains("Mysurance", shown);
            Assert.Contains("\"王芳\"", shown);
            Assert.Contains("\"" + IdCard + "\"", shown);
            app.Do("tap Mysurance/BackBtn");
            app.Do("tap InsuranceActivity/CloseBtn");
            OpenInsurance(app);
            // Reopened, the panel shows the view-policy label, and the same ReceiveBtn now opens
            // MysuranceActivity with the number the server stored for the new policy.
            Assert.Contains("查看保单", app.Show());
            app.Do("tap InsuranceActivity/Content/Insurance/ReceiveBtn");
            shown = app.Show();
            Assert.Contains("MysuranceActivity", shown);
            Assert.Contains("\"" + Policy(phone) + "\"", shown);
        }
    }

    /// <summary>addMemberInsurance as the member's own call (logged in over HTTP) with these JSON fields; the server's answer.</summary>
    static string AddPolicy(string phone, string fields)
    {
        JsonNode login = JsonNode.Parse(Accounts.Post("login", "{\"phone\":\"" + phone + "\",\"password\":\"abc12345\"}"))["data"];
        // FIELDS is spliced in after the token, so it must be comma-separated "key":"value" pairs
        // without braces.
        return Accounts.Post("addMemberInsurance", "{\"userid\":\"" + login["userid"] + "\",\"token\":\"" + login["token"] + "\"," + fields + "}");
    }

    static string Policy(string phone)
    {
        Store store = TestServer.Get().Store;
        // Policies are keyed by the account's Id; c_ply_no holds the number the player is expected
        // to show.
        lock (store.Lock) return Store.Text(store.Insurance[store.ByPhone(phone).Id]["c_ply_no"]);
    }

    [Fact]
    public void ApplyForAClaimAndFollowIt()
    {
        string phone = Accounts.Register("abc12345");
        Accounts.Activate(phone);
        // The policy exists before login, so the main screen shows no reminder and the claim
        // button finds a policy.
        AddPolicy(phone, "\"name\":\"王芳\",\"cert_no\":\"" + IdCard + "\",\"mobile\":\"" + phone + "\"");
        using (AppSession app = AppSession.LoggedIn(phone))
        {
            Assert.DoesNotContain("NewRemindView", app.Show());
            OpenInsurance(app);
            app.Do("tap InsuranceActivity/Content/Insurance/ClaimBtn");
            Assert.Contains("暂无理赔记录", app.Show());
            app.Do("tap ClaimViewActivity/ApplyBtn");
            app.Do("tap ClaimChooseActivity/NextBtn");
            Assert.Contains("请先选择保险类型", app.Show());
            app.Do("tap ClaimChooseActivity/Types/Disease");
            app.Do("tap ClaimChooseActivity/NextBtn");
            Assert.Contains("\"" + Policy(phone) + "\"", app.Show());
            app.Do("tap ClaimApplyActivity/TimeBtn");
            app.Do("answer 0 {\"Time\":\"2026-12-01\"}");
            app.Do("tap ClaimApplyActivity/CityBtn");
            app.Do("answer 0 {\"province\":\"北京市\",\"city\":\"北京市\",\"district\":\"西城区\"}");
            app.Do("type ClaimApplyActivity/DamageAddr/Input 金融街1号");
            app.Do("tap ClaimApplyActivity/EnsureBtn");
            Assert.Contains("请填写出险摘要", app.Show());
            app.Do("type ClaimApplyActivity/Context/Input 下楼梯时摔伤");
            app.Do("tap ClaimApplyActivity/Casualty/Dropdown");
            // The server keeps item 1 of the casualty dropdown as extent_casualtiess "2", which is
            // checked in the Store below.
            app.Do("tap ClaimApplyActivity/Casualty/Dropdown/Dropdown List/Item 1");
            app.Do("tap ClaimApplyActivity/EnsureBtn");
            // Two answers follow the submit: the first to the request that Ensure makes, the
            // second to the image-upload request, whose logged arguments carry type "2" and a
            // number beginning with RPT.
            app.Do("answer 0 {}");
            LogShows(app, "OpenInsuranceLoadImgUiFormAndroid(\"Canvas\", \"RecieveMessageFormMobile\", \"OpenInsuranceLoadImgUiId\", \"2\", \"RPT");
            app.Do("answer 0 {}");
            string shown = app.Show();
            Assert.DoesNotContain("ClaimApplyActivity", shown);
            Assert.Contains("\"下楼梯时摔伤\"", shown);
            Assert.Contains("\"医疗\"", shown);
            // With a claim on file, ApplyBtn opens the progress view showing that claim's policy
            // number.
            app.Do("tap ClaimViewActivity/ApplyBtn");
            shown = app.Show();
            Assert.Contains("ClaimProgressViewActivity", shown);
            Assert.Contains("\"" + Policy(phone) + "\"", shown);
            app.Do("tap ClaimProgressViewActivity/NextBtn");
            app.Do("tap ClaimChoose/Types/Accident");
            app.Do("tap ClaimChoose/NextBtn");
            string registNo;
            Store store = TestServer.Get().Store;
            lock (store.Lock)
            {
                // Single fails the test unless exactly one claim was stored for the account.
                JsonObject claim = store.Of("claims", store.ByPhone(phone)).Single();
                Assert.Equal("2", Store.Text(claim["extent_casualtiess"]));
                // Province, city and district are joined in that order and must equal the three
                // parts of the city-picker answer.
                Assert.Equal("北京市北京市西城区", Store.Text(claim["damage_province"]) + Store.Text(claim["damage_city"]) + Store.Text(claim["damage_district"]));
                registNo = Store.Text(claim["regist_no"]);
            }
            // This second upload request carries type "1" and the claim's regist_no as read from
            // the Store.
            LogShows(app, "\"OpenInsuranceLoadImgUiId\", \"1\", \"" + registNo + "\")");
            app.Do("answer 0 {}");
            Assert.DoesNotContain("ClaimChoose", app.Show());
        }
    }

    [Fact]
    public void AMemberNotActivatedIsSentToPayForAppAndGetsNoPolicy()
    {
        string phone = Accounts.Register("abc12345");
        using (AppSession app = AppSession.LoggedIn(phone))
        {
            Assert.DoesNotContain("NewRemindView", app.Show());
            OpenInsurance(app);
            app.Do("tap InsuranceActivity/Content/Insurance/ClaimBtn");
            Assert.Contains("请先填写保单信息", app.Show());
            app.Do("tap InsuranceActivity/Content/Insurance/ReceiveBtn");
            string shown = app.Show();
            // Receiving is refused with the not-activated message, and the agreement never opens.
            Assert.Contains("您的账号尚未激活，无法获取赠送的保险", shown);
            Assert.DoesNotContain("AgreementActivity", shown);
        }
        // The server refuses the same account over HTTP as well and stores no policy for it.
        string answer = AddPolicy(phone, "\"name\":\"王芳\"");
        Assert.Contains("尚未激活", answer);
        Store store = TestServer.Get().Store;
        lock (store.Lock) Assert.False(store.Insurance.ContainsKey(store.ByPhone(phone).Id));
    }
}
