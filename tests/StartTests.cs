/*
 * Starts the app through AppSession, either with a fresh data directory or with one reused from an
 * earlier session, and checks the first screens and the back key. The guide is shown only until it
 * is skipped, and that choice is kept in the data directory, so a second session given the same
 * path opens the main screen directly.
 */
using System;
using Xunit;

/// <summary>The start, the guide pages the first time, the main screen, the back key.</summary>
public class StartTests
{
    [Fact]
    public void FirstStartShowsTheGuideThenTheMainScreenAndLaterStartsSkipTheGuide()
    {
        string data;
        using (AppSession app = new AppSession())
        {
            // The path is kept so the next session starts from the same saved state.
            data = app.DataDir;
            string first = app.Show();
            Assert.Contains("GuidePage", first);
            Assert.DoesNotContain("NewMain", first);
            app.Do("tap SkipBtn");
            string main = app.Show();
            Assert.Contains("NewMain", main);
            Assert.Contains("\"每日必做\"", main);
            Assert.DoesNotContain("GuidePage", main);
        }
        using (AppSession again = new AppSession(data))
        {
            string second = again.Show();
            Assert.Contains("NewMain", second);
            Assert.DoesNotContain("GuidePage", second);
        }
    }

    [Fact]
    public void BackClosesTheTopWindowAndOnTheMainScreenAsksToPressAgain()
    {
        using (AppSession app = new AppSession())
        {
            // Skipping the guide leaves the login window open over the main screen.
            app.Do("tap SkipBtn");
            Assert.Contains("LoginUI", app.Show());
            app.Do("back");
            string main = app.Show();
            Assert.DoesNotContain("LoginUI", main);
            Assert.Contains("NewMain", main);
            // With no window left open, the first back only shows a press-again message, and the
            // second back quits the app.
            app.Do("back");
            Assert.Contains("再按一次退出程序", app.Show());
            Assert.Contains("(the app quit)", app.Do("back"));
        }
    }

    [Fact]
    public void AGuardedButtonOnTheMainScreenOpensLogin()
    {
        using (AppSession app = new AppSession())
        {
            app.Do("tap SkipBtn");
            app.Do("tap LoginUI/CloseBtn");
            Assert.DoesNotContain("LoginUI", app.Show());
            // Without a logged-in user, MustDoBtn opens login instead of its own page.
            app.Do("tap MustDoBtn");
            Assert.Contains("LoginUI", app.Show());
        }
    }
}
