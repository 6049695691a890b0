/*
 * Drives the app through an AppSession with script commands ("tap", "type", "back") and checks the
 * text dump that Show returns. The test server supplies verification codes through
 * TestServer.CodeFor and exposes its Store, so a test can type a code the server made and check
 * what the server saved. Every test starts at the login screen through OnLogin. Two tests use an
 * account from Accounts.Register, and the restart test opens a second session on the first
 * session's data directory to check what survives.
 */
using System;
using System.Linq;
using ServerStandIn;
using Xunit;

/// <summary>Register, log in, the trial notice, forgotten password.</summary>
public class AccountTests
{
    /// <summary>
    /// Passing the data directory of an earlier session lets the new session start from that
    /// session's saved state. SkipBtn is tapped only when the first dump contains it, so a start
    /// with or without that screen still ends on LoginUI, which the method asserts.
    /// </summary>
    static AppSession OnLogin(string dataDir = null)
    {
        AppSession app = new AppSession(dataDir);
        if (app.Show().Contains("SkipBtn")) app.Do("tap SkipBtn");
        Assert.Contains("LoginUI", app.Show());
        return app;
    }

    [Fact]
    public void RegisterWithTheCodeTheServerMade()
    {
        string phone = TestServer.NewPhone();
        using (AppSession app = OnLogin())
        {
            app.Do("tap LoginUI/RegisterBtn");
            app.Do("type RegisterUI/Phone " + phone);
            app.Do("tap RegisterUI/GetCodeBtn");
            // The code request is checked only by the seconds character "秒" appearing in the dump
            // after GetCodeBtn is tapped.
            Assert.Contains("秒", app.Show());
            app.Do("type RegisterUI/Code " + TestServer.CodeFor(phone));
            app.Do("type RegisterUI/Password abc12345");
            app.Do("tap RegisterUI/RegisterBtn");
            string shown = app.Show();
            Assert.Contains("FilloutInfo", shown);
            Assert.Contains("SelectStatusActivity", shown);
        }
        Store store = TestServer.Get().Store;
        // Reads the account back from the server's store under its lock, so the check covers what
        // the server saved, not only what the app shows.
        lock (store.Lock) Assert.Equal("abc12345", store.ByPhone(phone)["password"]);
    }

    [Fact]
    public void LogInShowsTheTrialNoticeAndLogsInAgainAfterARestart()
    {
        string phone = Accounts.Register("abc12345");
        string data;
        using (AppSession app = OnLogin())
        {
            data = app.DataDir;
            app.Do("tap LoginUI/LoginBtn");
            // Tapping LoginBtn before any field is filled shows a prompt asking for the account,
            // which YesBut closes before the real input is typed.
            Assert.Contains("请输入账号", app.Show());
            app.Do("tap YesBut");
            app.Do("type LoginUI/Phone " + phone);
            app.Do("type LoginUI/Password wrong1234");
            app.Do("tap LoginUI/LoginBtn");
            Assert.Contains("密码错误", app.Show());
            app.Do("type LoginUI/Password abc12345");
            app.Do("tap LoginUI/LoginBtn");
            string shown = app.Show();
            Assert.Contains("FilloutInfo", shown);
            Assert.DoesNotContain("LoginBtn", shown);
            // Two backs from FilloutInfo pass through SelectStatusActivity and then reach the
            // free-trial notice "免费试用已到期".
            app.Do("back");
            Assert.Contains("SelectStatusActivity", app.Show());
            app.Do("back");
            Assert.Contains("免费试用已到期", app.Show());
        }
        // Same data directory as the first session: the phone must already be in the login input,
        // and tapping LoginBtn with no password typed must leave the login screen.
        using (AppSession again = OnLogin(data))
        {
            Assert.Contains("[input \"" + phone + "\"]", again.Show());
            again.Do("tap LoginUI/LoginBtn");
            Assert.DoesNotContain("LoginBtn", again.Show());
        }
    }

    [Fact]
    public void ResetAForgottenPasswordWithANewCode()
    {
        string phone = Accounts.Register("abc12345");
        using (AppSession app = OnLogin())
        {
            app.Do("tap LoginUI/ForgetBtn");
            app.Do("type ForgetPasword/Phone " + phone);
            app.Do("tap ForgetPasword/GetCodeBtn");
            app.Do("type ForgetPasword/Code " + TestServer.CodeFor(phone));
            app.Do("type ForgetPasword/Password newpass123");
            app.Do("tap ForgetPasword/OkBtn");
            // After the success message, the next steps log in with the new password on LoginUI,
            // which shows that the reset took effect on the server.
            Assert.Contains("成功找回密码", app.Show());
            app.Do("type LoginUI/Phone " + phone);
            app.Do("type LoginUI/Password newpass123");
            app.Do("tap LoginUI/LoginBtn");
            Assert.DoesNotContain("LoginBtn", app.Show());
        }
    }
}
