/*
 * End-to-end tests that drive the app through an AppSession with text commands ("tap", "type",
 * "wait", "back", "answer") and check the rendered screen text from Show(), the Log of outgoing
 * calls, and the records in the TestServer store. Each test registers its own phone with
 * Accounts.Register, so tests do not share account state. Some tests seed store fields under
 * store.Lock before logging in to pick which page the app opens on. Most tests then re-read fields
 * through Field after the session is disposed, to confirm what the app saved.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using ServerStandIn;
using Xunit;

/// <summary>The profile and due date, Mine center and settings, sign-in, activation and payment.</summary>
public class MineCenterTests
{
    static string Field(string phone, string key)
    {
        // The store is the single instance held by TestServer; every read and write in these tests
        // takes its Lock, so a lookup never overlaps a write.
        Store store = TestServer.Get().Store;
        lock (store.Lock) return store.ByPhone(phone)[key];
    }

    /// <summary>The text shown on the line after PATH's last name (e.g. "Right \"2027-07-17\"").</summary>
    static string TextOf(string shown, string parent, string name)
    {
        // Finds the PARENT line, lazily skips any indented lines after it, then takes the first
        // indented NAME line and captures the text between its quotes. For "LastMensBtn\n  Left
        // \"a\"\n  Right \"b\"" it returns "b". A failed match yields an empty group value, so a
        // missing node gives "" instead of throwing.
        return Regex.Match(shown, parent + @"\n(?:\s+.*\n)*?\s+" + name + " \"([^\"]*)\"").Groups[1].Value;
    }

    /// <summary>A first login of PHONE (no due date yet): the profile page is open.</summary>
    static AppSession OnFilloutInfo(string phone)
    {
        AppSession app = new AppSession();
        // Skips the opening screen, then signs in with the password every test registers with.
        foreach (string command in new[] { "tap SkipBtn", "type LoginUI/Phone " + phone, "type LoginUI/Password abc12345", "tap LoginUI/LoginBtn" })
            app.Do(command);
        Assert.Contains("FilloutInfo", app.Show());
        return app;
    }

    static AppSession InMineCenter(string phone)
    {
        // Going back from the logged-in start page lands on the Mine center, and
        // LoginSuccessContent shows the signed-in view there.
        AppSession app = AppSession.LoggedIn(phone);
        app.Do("tap BackImage/BackBtn");
        Assert.Contains("LoginSuccessContent", app.Show());
        return app;
    }

    [Fact]
    public void FillOutTheProfileWithTheLastPeriodThenSaveTheDueDate()
    {
        string phone = Accounts.Register("abc12345");
        using (AppSession app = OnFilloutInfo(phone))
        {
            // Picking a last period fills both fields: the due date is derived from it, so both
            // must read as yyyy-MM-dd before anything is saved.
            app.Do("tap LastMensBtn");
            Assert.Contains("DatePicker", app.Show());
            app.Do("tap Month/Viewport/Content/DateText");
            app.Do("tap DatePicker/Panel/EnsureBtn");
            string shown = app.Show();
            string lastMens = TextOf(shown, "LastMensBtn", "Right"), due = TextOf(shown, "DueDateBtn", "Right");
            Assert.Matches(@"^\d{4}-\d\d-\d\d$", lastMens);
            Assert.Matches(@"^\d{4}-\d\d-\d\d$", due);
            app.Do("type Nickname/Input 小美");
            app.Do("type Height/Input 90");
            app.Do("type Weight/Input 55");
            app.Do("tap FilloutInfo/SaveBtn");
            // A height of 90 is refused with the range message, and the empty height field in the
            // store proves nothing was written.
            Assert.Contains("合理的身高范围", app.Show());
            Assert.Equal("", Field(phone, "height"));
            // After each refused attempt the test waits before acting again; the same step follows
            // every error message in this class.
            app.Do("wait 3");
            app.Do("type Height/Input 165");
            app.Do("tap FilloutInfo/SaveBtn");
            Assert.Contains("保存成功", app.Show());
            Assert.Equal("165", Field(phone, "height"));
            Assert.Equal("小美", Field(phone, "nickname"));
            // The saved record must hold exactly the two dates the page showed, so the app saves
            // the dates the user saw.
            Assert.Equal(lastMens, Field(phone, "last_mens"));
            Assert.Equal(due, Field(phone, "due_date"));

            // the due date page: today is not a due date; the one from the last period is, when it is within 259 days
            app.Do("wait 3");
            app.Do("tap DueDateBtn");
            Assert.Contains("Date \"" + due + "\"", app.Show());
            DateTime dueDay = DateTime.ParseExact(due, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            app.Do("tap SetBabyDateActivity/SaveBtn");
            // A due date more than 259 days ahead is refused on this page, and the test ends there
            // because the later week count needs an accepted date.
            if ((dueDay - DateTime.Today).TotalDays > 259)
            {
                Assert.Contains("合理的预产期", app.Show());
                return;
            }
            Assert.DoesNotContain("SetBabyDateActivity", app.Show());
            // Backs out of the profile, status and payment pages, at most five times, until a page
            // without them (and with the week count) is on top.
            for (int i = 0; i < 5 && Regex.IsMatch(app.Show(), "FilloutInfo|SelectStatusActivity|PayForApp"); i++)
                app.Do("back");
            // Example: a due date 100 days ahead gives 280 - 100 = 180 days, shown as 180 / 7 = 25
            // weeks and 180 % 7 = 5 days, that is "25周5天".
            int days = 280 - (int)(dueDay - DateTime.Today).TotalDays;
            Assert.Contains("WeekAndDay \"" + days / 7 + "周" + days % 7 + "天\"", app.Show());
        }
    }

    [Fact]
    public void TodayIsRefusedAsADueDateAndTheCalculatorGivesOne()
    {
        string phone = Accounts.Register("abc12345");
        using (AppSession app = OnFilloutInfo(phone))
        {
            app.Do("tap DueDateBtn");
            app.Do("tap SetBabyDateActivity/SelectBtn");
            // Confirming the picker without moving it keeps today's date, which the next assertion
            // checks before saving.
            app.Do("tap DatePicker/Panel/EnsureBtn");
            Assert.Contains("Date \"" + DateTime.Today.ToString("yyyy-MM-dd") + "\"", app.Show());
            app.Do("tap SetBabyDateActivity/SaveBtn");
            Assert.Contains("合理的预产期应该在今天到", app.Show());
            // After the refusal the profile line still reads "未填写", so the refused date was never
            // taken back into the profile.
            Assert.Equal("未填写", TextOf(app.Show(), "DueDateBtn", "Right"));

            // the calculator: a last period on the 1st of January gives the 8th of October, taken back when it is a fair due date
            app.Do("wait 3");
            app.Do("tap SetBabyDateActivity/CalculationBtn");
            app.Do("tap Picker/Month/Viewport/Content/DateText");
            // The expected date is built from the current year, so the check matches whatever year
            // the test runs in.
            string due = DateTime.Today.Year + "-10-08";
            Assert.Contains("DueDate \"" + due + "\"", app.Show());
            app.Do("tap Picker/ConfirmBtn");
            double ahead = (DateTime.ParseExact(due, "yyyy-MM-dd", CultureInfo.InvariantCulture) - DateTime.Today).TotalDays;
            // The confirmed date is accepted only when it lies 1 to 259 days ahead. Example: with
            // 129 days left the page shows the date; if the date has already passed this year
            // (ahead ≤ 0), the refusal message shows instead.
            Assert.Contains(ahead > 0 && ahead <= 259 ? "Date \"" + due + "\"" : "合理的预产期应该在今天到", app.Show());
        }
        // Neither path saves a due date, because the profile page itself is never saved in this
        // test.
        Assert.Equal("", Field(phone, "due_date"));
    }

    [Fact]
    public void TheWeightToolAsksForTheBodyAndThePersonCenterPageSavesIt()
    {
        string phone = Accounts.Register("abc12345");
        Store store = TestServer.Get().Store;
        lock (store.Lock)
        {
            // Seeding a due date and a status before login lets the session start past the profile
            // page, so the weight tool is reachable at once.
            store.ByPhone(phone)["due_date"] = DateTime.Today.AddDays(100).ToString("yyyy-MM-dd");
            store.ByPhone(phone)["pregnant_status"] = "3";
        }
        using (AppSession app = AppSession.LoggedIn(phone))
        {
            app.Do("tap SmallToolBtn");
            app.Do("tap HospitalToolsItem2/WeightBtn");
            Assert.Contains("请先前往个人中心设置您的身高体重~", app.Show());
            app.Do("tap YesBut");
            app.Do("type PersonCenterMoreActivity/Nickname/Input 小丽");
            app.Do("tap PersonCenterMoreActivity/SaveBtn");
            // Saving with only a nickname is refused for the missing height, which shows the page
            // checks height before it writes anything.
            Assert.Contains("身高未填写", app.Show());
            app.Do("wait 3");
            app.Do("type PersonCenterMoreActivity/Height/Input 160");
            app.Do("type PersonCenterMoreActivity/Weight/Input 50");
            app.Do("type PersonCenterMoreActivity/PeriodAndCycle/Period/Input 5");
            app.Do("type PersonCenterMoreActivity/PeriodAndCycle/Cycle/Input 28");
            app.Do("tap PersonCenterMoreActivity/SaveBtn");
            Assert.DoesNotContain("PersonCenterMoreActivity", app.Show());
            app.Do("tap HospitalToolsItem2/WeightBtn");
            // Once height and weight are saved, the tool no longer shows the prompt to set them.
            Assert.DoesNotContain("身高体重", app.Show());
        }
        Assert.Equal("50", Field(phone, "weight"));
        Assert.Equal("28", Field(phone, "cycles"));
        // The last period was never typed, so it stays empty while the other saved fields change.
        Assert.Equal("", Field(phone, "last_mens"));
        Assert.Equal("小丽", Field(phone, "nickname"));
        // Saving the person page keeps the status seeded before login instead of clearing it.
        Assert.Equal("3", Field(phone, "pregnant_status"));
    }

    [Fact]
    public void ThePersonCenterPageKeepsTheLastPeriodOfAMemberWithNoStatus()
    {
        // The member gets a last period 180 days back and no status, so only the stored value can
        // fill that field on the page.
        string phone = Accounts.Register("abc12345"), lastMens = DateTime.Today.AddDays(-180).ToString("yyyy-MM-dd");
        Store store = TestServer.Get().Store;
        lock (store.Lock)
        {
            store.ByPhone(phone)["due_date"] = DateTime.Today.AddDays(100).ToString("yyyy-MM-dd");
            store.ByPhone(phone)["last_mens"] = lastMens;
        }
        using (AppSession app = AppSession.LoggedIn(phone))
        {
            app.Do("tap SmallToolBtn");
            app.Do("tap HospitalToolsItem2/WeightBtn");
            app.Do("tap YesBut");
            // The page shows the stored last period before anything is typed, and saving without
            // touching it must keep it unchanged.
            Assert.Contains("Value \"" + lastMens + "\"", app.Show());
            app.Do("type PersonCenterMoreActivity/Height/Input 160");
            app.Do("type PersonCenterMoreActivity/Weight/Input 50");
            app.Do("tap PersonCenterMoreActivity/SaveBtn");
            Assert.DoesNotContain("PersonCenterMoreActivity", app.Show());
        }
        Assert.Equal(lastMens, Field(phone, "last_mens"));
    }

    [Fact]
    public void TheAvatarFromThePhoneIsWhatTheNextLoginAnswers()
    {
        string phone = Accounts.Register("abc12345");
        // A fresh name in the temp folder keeps concurrent runs from sharing one file.
        string photo = Path.Combine(Path.GetTempPath(), "avatar-" + Guid.NewGuid().ToString("N") + ".png");
        File.WriteAllBytes(photo, new byte[] { 137, 80, 78, 71, 1, 2, 3 });
        using (AppSession app = InMineCenter(phone))
        {
            app.Do("tap MoreBtn");
            app.Do("tap FilloutInfo/Header/HeaderBtn");
            // "answer 0" replies to the app's pending getImageFromAndroid request with the file
            // path as a JSON array, the way the phone would.
            Assert.StartsWith("answered getImageFromAndroid", app.Do("answer 0 [\"" + photo + "\"]"));
        }
        string name = Field(phone, "imgurl");
        Assert.EndsWith(".png", name);
        string login = Accounts.Post("login", "{\"phone\":\"" + phone + "\",\"password\":\"abc12345\"}");
        // A fresh login through the account API must return the same stored image name, so the
        // upload is bound to the account and not only to the session.
        Assert.Contains("\"imgurl\":\"" + name + "\"", login);
    }

    [Fact]
    public void MineCenterLogsInThenSettingsChangeThePhoneAndPasswordAndLogOut()
    {
        string phone = Accounts.Register("abc12345"), newPhone = TestServer.NewPhone();
        using (AppSession app = new AppSession())
        {
            app.Do("tap SkipBtn");
            // Backing out of the opening page and pressing the back button reaches the Mine center
            // while logged out, where the login form sits.
            app.Do("back");
            app.Do("tap BackImage/BackBtn");
            app.Do("tap NewMineCenter/LoginForm/LoginBtn");
            Assert.Contains("请输入账号~", app.Show());
            app.Do("tap YesBut");
            app.Do("type NewMineCenter/LoginForm/Phone " + phone);
            app.Do("type NewMineCenter/LoginForm/Password wrong999");
            app.Do("tap NewMineCenter/LoginForm/LoginBtn");
            Assert.Contains("密码错误，请重新输入", app.Show());
            app.Do("wait 3");
            app.Do("type NewMineCenter/LoginForm/Password abc12345");
            app.Do("tap NewMineCenter/LoginForm/LoginBtn");
            string shown = app.Show();
            Assert.Contains("LoginSuccessContent", shown);
            Assert.DoesNotContain("LoginForm", shown);
            // Signing in from the Mine center opens the status choice for a member with no status;
            // HuaiyunBtn then saves status "3".
            Assert.Contains("SelectStatusActivity", shown);
            app.Do("tap HuaiyunBtn");
            Assert.Equal("3", Field(phone, "pregnant_status"));
            app.Do("tap BackImage/BackBtn");

            app.Do("tap SettingBtn");
            Assert.Contains("Value \"" + phone + "\"", app.Show());
            app.Do("tap EmailBtn");
            app.Do("type DialogBindEmail/Panel/Email mom@example.com");
            app.Do("tap DialogBindEmail/Panel/BindBtn");
            Assert.Contains("请尽快登录您的邮箱激活", app.Show());
            app.Do("tap YesBut");
            app.Do("tap PhoneBtn");
            app.Do("type EditPhone/Panel/Phone " + newPhone);
            app.Do("tap EditPhone/Panel/GetCodeBtn");
            app.Do("type EditPhone/Panel/Code 1");
            app.Do("tap EditPhone/Panel/OkBtn");
            // A one-character code is refused, and the right code is then read from TestServer for
            // the new phone.
            Assert.Contains("验证码错误", app.Show());
            app.Do("wait 3");
            app.Do("type EditPhone/Panel/Code " + TestServer.CodeFor(newPhone));
            app.Do("tap EditPhone/Panel/OkBtn");
            Assert.DoesNotContain("EditPhone", app.Show());
            app.Do("tap ModifyPswBtn");
            app.Do("type ModifyPasswordActivity/Panel/OldPsw wrong999");
            app.Do("type ModifyPasswordActivity/Panel/NewPsw newpass1");
            app.Do("type ModifyPasswordActivity/Panel/ConfirmPsw newpass1");
            app.Do("tap ModifyPasswordActivity/Panel/OkBtn");
            Assert.Contains("原密码错误", app.Show());
            app.Do("wait 3");
            // Only the old password is retyped; the new and confirm fields must keep "newpass1"
            // from the refused attempt for this save to succeed.
            app.Do("type ModifyPasswordActivity/Panel/OldPsw abc12345");
            app.Do("tap ModifyPasswordActivity/Panel/OkBtn");
            Assert.Contains("密码修改成功", app.Show());
            app.Do("tap TextSize/Max");
            // The largest text size is sent to the phone side as type "3".
            Assert.Contains("SendTextSizeTYpeToAndroid(\"Canvas\", \"RecieveMessageFormMobile\", \"SendTextSizeTYpeToId\", \"3\")", app.Log);
            Assert.Matches("Size \"\\d+\\.\\d\\d M\"", app.Show());   // the data folder and the phone's own cache
            app.Do("tap ClearCacheBtn");
            Assert.Contains("Size \"0M\"", app.Show());
            // Clearing the cache leaves the stored account in PlayerPrefs.json, so the member
            // stays signed in after it.
            Assert.Contains("Key_User_Account", System.IO.File.ReadAllText(System.IO.Path.Combine(app.DataDir, "PlayerPrefs.json")));
            app.Do("tap LogoutBtn");
            app.Do("tap NewDialogConfig/Panel/OkBtn");
            Assert.Contains("立即登录", app.Show());
        }
        // The email bound before the phone change is found under the new phone, so the change
        // moved the same record and did not create a new one.
        Assert.Equal("mom@example.com", Field(newPhone, "email"));
        // The old phone with the old password now answers status "1", and the new phone with the
        // new password answers status "0".
        Assert.Contains("\"status\":\"1\"", Accounts.Post("login", "{\"phone\":\"" + phone + "\",\"password\":\"abc12345\"}"));
        Assert.Contains("\"status\":\"0\"", Accounts.Post("login", "{\"phone\":\"" + newPhone + "\",\"password\":\"newpass1\"}"));
    }

    [Fact]
    public void SignInOnceADayThenTheCalendarShowsItAndTheOtherButtons()
    {
        string phone = Accounts.Register("abc12345");
        Store store = TestServer.Get().Store;
        string id;
        lock (store.Lock)
        {
            store.ByPhone(phone)["reg_type"] = "21";   // an account that may share to earn
            id = store.ByPhone(phone).Id;
        }
        using (AppSession app = InMineCenter(phone))
        {
            app.Do("tap SignBtn");
            // The calendar heading uses the year and month with no leading zero on the month.
            Assert.Contains("Month \"" + DateTime.Today.ToString("yyyy年M月") + "\"", app.Show());
            app.Do("tap Calendar/SigninBtn");
            string shown = app.Show();
            Assert.Contains("签到成功", shown);
            Assert.Contains("已签到", shown);
            app.Do("tap SucessBox/Panel/CloseBtn");
            app.Do("tap Sginin/CloseBtn");
            // Reopening the calendar after signing in must still show the day as signed, and must
            // not sign again.
            app.Do("tap SignBtn");
            Assert.Contains("已签到", app.Show());

            app.Do("tap Sginin/CloseBtn");
            app.Do("tap ExtensionBtn");
            app.Do("tap CardPackageBtn");
            app.Do("tap CardPackage/Card");
            Assert.Contains("医疗直通车受理成功后", app.Show());
            // The share call carries the member's store id, read under the lock before the session
            // started.
            Assert.Matches("ShareToAndroid.*goShare.*" + id, app.Log);
        }
        // Exactly one sign record exists after opening the calendar twice, so a second visit on
        // the same day adds none.
        lock (store.Lock) Assert.Single(store.Of("sign", store.ByPhone(phone)));
    }

    [Fact]
    public void EveryActivationCodeIsRefusedAndWelfareAsksToPay()
    {
        string phone = Accounts.Register("abc12345");
        using (AppSession app = InMineCenter(phone))
        {
            app.Do("tap ActiviteToggle");
            Assert.Contains("尚未获取激活码", app.Show());
            app.Do("tap PayForApp/Panel/ActivateBtn");
            app.Do("tap NewActivationActivity/ActivateBtn");
            Assert.Contains("请输入激活码", app.Show());
            app.Do("type NewActivationActivity/Code ABCD1234");
            app.Do("tap NewActivationActivity/ActivateBtn");
            // Any code is refused here because the server holds no codes for this member.
            Assert.Contains("激活码无效或已被使用", app.Show());
            app.Do("back");
            app.Do("tap MemberWelfareBtn");
            app.Do("tap MemberWelfare/WelfareBtn");
            app.Do("tap WelfareInstructions/ReceiveBtn");
            // Without activation, claiming a welfare item leads to the payment page instead of
            // granting it.
            Assert.Contains("PayForApp", app.Show());
        }
        // Nothing in the flow activates the account, so is_activate stays empty.
        Assert.Equal("", Field(phone, "is_activate"));
    }

    [Fact]
    public void GoOrderReadsThePurchaseNotesAndEveryPaymentStaysUnpaid()
    {
        string phone = Accounts.Register("abc12345");
        using (AppSession app = InMineCenter(phone))
        {
            app.Do("tap ActiviteToggle");
            app.Do("tap PayForApp/Panel/EnsureBtn");
            Assert.Contains("购买须知", app.Show());
            // The purchase notes are loaded by help code K103 before the pay page opens.
            Assert.Contains("viewHelp?code=K103", app.Log);
            app.Do("tap NewKnowledgeDetail/NextBtn");
            app.Do("tap NewPayView/PayBg/EnsureBtn");
            Assert.Contains("CallPayFormAndroid", app.Log);
            // The phone side's pay call gets no success answer in this run, so the pay view shows
            // a failure title.
            Assert.Contains("Title \"支付失败\"", app.Show());
            app.Do("tap NewPayView/BackBtn");

            // the bank pays in a web page; back from it the app asks the server, which says unpaid
            app.Do("tap ActiviteToggle");
            app.Do("tap ActiviteToggle");
            app.Do("tap PayForApp/Panel/EnsureBtn");
            app.Do("tap NewKnowledgeDetail/NextBtn");
            app.Do("tap NewPayView/PayBg/Types/ConstructionBank");
            app.Do("tap NewPayView/PayBg/EnsureBtn");
            Assert.Contains("建行支付", app.Show());
            // Coming back from the bank page makes the app query the payment, and the server's
            // unpaid answer shows the same failure title.
            app.Do("back");
            Assert.Contains("Title \"支付失败\"", app.Show());
        }
        Assert.Equal("", Field(phone, "need_pay"));
        Store store = TestServer.Get().Store;
        // Each of the two attempts created its own pay order, yet none marked the account as paid.
        lock (store.Lock) Assert.Equal(2, store.Of("payorder", store.ByPhone(phone)).Count);
    }

    [Fact]
    public void AnActivatedMemberSeesTheCodesTheyHold()
    {
        string phone = Accounts.Register("abc12345");
        Accounts.Activate(phone);
        Store store = TestServer.Get().Store;
        lock (store.Lock)
        {
            var codes = store.Of("activatecode", store.ByPhone(phone));
            // The two codes differ only in status, so the list must show both and mark one of them
            // as used.
            codes.Add(new JsonObject { ["code"] = "CODE-ONE", ["status"] = "0" });
            codes.Add(new JsonObject { ["code"] = "CODE-TWO", ["status"] = "1" });
        }
        using (AppSession app = InMineCenter(phone))
        {
            Assert.Contains("已激活", app.Show());
            app.Do("tap ActiviteToggle");
            string shown = app.Show();
            Assert.Contains("NewMyActivationActivity", shown);
            Assert.Contains("Code \"CODE-ONE\"", shown);
            Assert.Contains("已使用", shown);
            Assert.Contains("Code \"CODE-TWO\"", shown);
            app.Do("tap List/Viewport/Content/ActivateCodeCell/CopyBtn");
            // Answers the app's clipboard request with type "1"; the copy button tapped belongs to
            // the first cell, so the logged text must contain CODE-ONE.
            Assert.StartsWith("answered ClipboardManagerFormAndroid", app.Do("answer 0 {\"type\":\"1\"}"));
            Assert.Contains("复制成功", app.Show());
            Assert.Contains("\"CODE-ONE\"", app.Log);
            app.Do("tap NewMyActivationActivity/BackBtn");
            app.Do("tap MemberWelfareBtn");
            app.Do("tap MemberWelfare/WelfareBtn");
            app.Do("tap WelfareInstructions/ReceiveBtn");
            // Unlike the member in the activation test, an activated member is granted the welfare
            // item directly.
            Assert.Contains("领取成功~", app.Show());
        }
    }
}
