using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using ServerStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The server stand-in, started in-process once for all tests.</summary>
public static class TestServer
{
    static RunningServer server;

    public static RunningServer Get()
    {
        // Started on first call and reused by every test. Tests run one at a time (see the
        // assembly attribute above), so the first call is never entered twice at once.
        return server ?? (server = ServerApp.Start());
    }

    /// <summary>The last verification code the server made for this phone.</summary>
    public static string CodeFor(string phone)
    {
        Store store = Get().Store;
        lock (store.Lock) return store.Codes[phone];
    }

    /// <summary>
    /// The counter is seeded from the clock. For example, a seed of 42 gives 13900000042. D8 pads
    /// to eight digits, so each phone has eleven digits until the counter passes 99999999.
    /// </summary>
    static int phones = (int)(DateTime.Now.Ticks % 100000);
    public static string NewPhone() { return "139" + (phones++).ToString("D8"); }
}

/// <summary>The player (stubs/Player) in its own process, against the test server: one command in, its output back.</summary>
public sealed class AppSession : IDisposable
{
    public readonly string DataDir;
    readonly Process process;
    readonly StringBuilder log = new StringBuilder();
    int sync;

    public AppSession(string dataDir = null)
    {
        // Each session gets its own temp folder unless one is passed in, so saved preferences
        // never leak between tests.
        DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "app-test-" + Guid.NewGuid().ToString("N"));
        ProcessStartInfo info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            StandardOutputEncoding = Encoding.UTF8, UseShellExecute = false,
        };
        foreach (string a in new[] { Path.Combine(AppContext.BaseDirectory, "Player.dll"), "--data", DataDir, "--server", TestServer.Get().Url })
            info.ArgumentList.Add(a);
        process = Process.Start(info);
        // Standard error is collected in the background. Both this handler and Log lock the
        // builder.
        process.ErrorDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
        process.BeginErrorReadLine();
    }

    /// <summary>Runs a command and returns what the player printed for it.</summary>
    public string Do(string command)
    {
        // The player echoes every input line prefixed with "> ". Reading up to the echo of this
        // numbered marker collects exactly this command's output, and the echo of the command
        // itself is dropped.
        string marker = "#sync" + (++sync);
        process.StandardInput.WriteLine(command);
        process.StandardInput.WriteLine(marker);
        process.StandardInput.Flush();
        List<string> lines = new List<string>();
        string line;
        while ((line = process.StandardOutput.ReadLine()) != null && line != "> " + marker)
            if (line != "> " + command) lines.Add(line);
        // standard error comes on another pipe: wait until it has caught up with the marker too
        for (int i = 0; i < 500 && line != null && !Log.Contains("> " + marker); i++) System.Threading.Thread.Sleep(10);
        // A null line means standard output closed because the player exited. The caller sees this
        // in the returned text rather than as an exception.
        return string.Join("\n", lines) + (line == null ? "\n(the player ended)" : "");
    }

    public string Show() { return Do("show"); }

    /// <summary>A new app session logged in as PHONE (registered with password abc12345) on the main screen: the guide skipped,
    /// the windows that login opens (profile, status, the trial notice) closed with the back key.</summary>
    public static AppSession LoggedIn(string phone, string dataDir = null)
    {
        AppSession app = new AppSession(dataDir);
        if (app.Show().Contains("SkipBtn")) app.Do("tap SkipBtn");
        app.Do("type LoginUI/Phone " + phone);
        app.Do("type LoginUI/Password abc12345");
        app.Do("tap LoginUI/LoginBtn");
        // Up to five backs, one per window left open after login. The loop stops as soon as none
        // of these names appears.
        for (int i = 0; i < 5 && System.Text.RegularExpressions.Regex.IsMatch(app.Show(), "LoginUI|FilloutInfo|SelectStatusActivity|PayForApp"); i++)
            app.Do("back");
        return app;
    }

    public string Log { get { lock (log) return log.ToString(); } }

    public void Dispose()
    {
        try
        {
            // Asks the player to quit, then allows ten seconds before killing the whole process
            // tree. Exceptions are swallowed because the pipes may already be closed if the player
            // ended.
            process.StandardInput.WriteLine("quit");
            process.StandardInput.Close();
            if (!process.WaitForExit(10000)) process.Kill(true);
        }
        catch (Exception) { }
        process.Dispose();
    }
}

/// <summary>Accounts made on the server stand-in through its own endpoints, as the app's register screen makes them.</summary>
public static class Accounts
{
    static readonly System.Net.Http.HttpClient http = new System.Net.Http.HttpClient();

    public static string Post(string endpoint, string action)
    {
        var form = new System.Net.Http.FormUrlEncodedContent(new Dictionary<string, string> { ["action"] = action });
        // Blocks on Result. The JSON payload travels as the single form field "action".
        return http.PostAsync(TestServer.Get().Url + "/webservice/" + endpoint, form).Result.Content.ReadAsStringAsync().Result;
    }

    /// <summary>Marks the account activated and paid in the server's store: only a test's own call does this.</summary>
    public static void Activate(string phone)
    {
        Store store = TestServer.Get().Store;
        lock (store.Lock)
        {
            // Both fields are set under one lock.
            store.ByPhone(phone)["is_activate"] = "1";
            store.ByPhone(phone)["need_pay"] = "0";
        }
    }

    public static string Register(string password)
    {
        string phone = TestServer.NewPhone();
        // The code must be requested first, because register is given the code the store holds for
        // this phone. A status other than "0" fails the calling test here.
        Post("getVerificationCode", "{\"phone\":\"" + phone + "\"}");
        string answer = Post("register", "{\"phone\":\"" + phone + "\",\"password\":\"" + password + "\",\"code\":\"" + TestServer.CodeFor(phone) + "\"}");
        Assert.Contains("\"status\":\"0\"", answer);
        return phone;
    }
}
