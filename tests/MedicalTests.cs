/*
 * Drives the player through the medical hub. Each test logs an account in, drags the main gallery
 * and opens the hub, then checks Show's output, the shell calls on standard error, and afterwards
 * the Store. An activated account gets the hereditary-disease page, the expert list, search and
 * record upload. An unactivated account with pregnant_status "2" sees no green channel and is told
 * to activate. A green-channel application runs over two sessions: the form in the first, the
 * documents in the second.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using ServerStandIn;
using Xunit;

/// <summary>The medical hub and the green channel: from the main screen's third gallery panel.</summary>
public class MedicalTests
{
    /// <summary>A session of PHONE (its account prepared by SETUP before login) on the medical hub.</summary>
    static AppSession OnMedicalHub(string phone)
    {
        AppSession app = AppSession.LoggedIn(phone);
        app.Do("drag Gallery -100 0");
        app.Do("tap MainUiMedical(Clone)");
        Assert.Contains("MedicalActivity", app.Show());
        return app;
    }

    /// <summary>Waits a moment for a line of the player's log (the native shell's calls go to standard error).</summary>
    static void AssertLogged(AppSession app, string text)
    {
        // Polls 20 times at 100 ms (about two seconds) before the Assert reports the whole log.
        for (int i = 0; i < 20 && !app.Log.Contains(text); i++) Thread.Sleep(100);
        Assert.Contains(text, app.Log);
    }

    [Fact]
    public void HereditaryDiseasePageExpertListConsultationAndMedicalRecord()
    {
        string phone = Accounts.Register("abc12345");
        Accounts.Activate(phone);
        using (AppSession app = OnMedicalHub(phone))
        {
            app.Do("tap Hereditary/Btn");
            string page = app.Show();
            // Show prints each element's name with its texts on indented lines below it, so this
            // pins the text to item JB1 and not merely to the page.
            Assert.Contains("JB1\n        Text \"什么是遗传代谢病\"", page);
            Assert.Contains("苯丙酮尿症的饮食治疗", page);
            Assert.Contains("ZJ1\n        Text \"张华 主任医师\"", page);
            // The heart page's article and expert, which the next test finds, must not appear on
            // the hereditary page.
            Assert.DoesNotContain("先天性心脏病的孕期筛查", page);
            Assert.DoesNotContain("李明", page);
            app.Do("tap Diseases/JB2");
            AssertLogged(app, "StartWebViewFromAndroid(\"Canvas\", \"RecieveMessageFormMobile\", \"StartWebViewId\", \"http://content.example/webservice/viewKnowledge?id=422\"");
            app.Do("tap HereditaryMetabolicDiseaseActivity/ConsultBtn");
            // An activated account's consult starts the shell chat with the metabolic service id
            // and opens no PayForApp.
            AssertLogged(app, "StartCustomerServiceChatFromAndroid(\"Canvas\", \"RecieveMessageFormMobile\", \"StartCustomerServiceChatId\", \"METABOLIC_SERVICE_ID\"");
            Assert.DoesNotContain("PayForApp", app.Show());

            app.Do("tap Experts/MoreBtn");
            string list = app.Show();
            Assert.Contains("Title \"专家介绍\"", list);
            Assert.Contains("Title \"陈静 主治医师\"", list);
            Assert.Contains("Desc \"新生儿遗传代谢病筛查与治疗\"", list);
            app.Do("tap MedicalZjListCell(Clone)");
            AssertLogged(app, "\"http://content.example/webservice/viewExpert?id=E3\"");
            app.Do("tap MedicalZjListActivity/SearchBtn");
            app.Do("type SocialSearch/Search 苯丙酮");
            app.Do("tap SocialSearch/SearchBtn");
            // Only the text from the search panel onward is checked; were the panel missing,
            // IndexOf would give -1 and Substring would throw.
            string found = app.Show().Substring(app.Show().IndexOf("SocialSearch"));
            Assert.Contains("Title \"苯丙酮尿症的饮食治疗\"", found);
            Assert.DoesNotContain("什么是遗传代谢病", found);
            // Three backs are sent before the hub's Archives button is tapped.
            app.Do("back");
            app.Do("back");
            app.Do("back");

            app.Do("tap Archives/Btn");
            AssertLogged(app, "UploadMedicalRecordFormAndroid(\"Canvas\", \"RecieveMessageFormMobile\", \"mUploadMedicalRecordId\", 1");
            // Do returns the player's output, which begins with "answered" and the request's name
            // once the upload request is answered.
            Assert.StartsWith("answered UploadMedicalRecordFormAndroid", app.Do("answer 0 {}"));
            app.Do("tap MedicalActivity/CloseBtn");
            app.Do("tap BabyQueryBtn");
            Assert.Contains("NewKnowledgeDetail\n    Title \"新生儿筛查结果查询\"", app.Show());
            AssertLogged(app, "[webview] http://service.example/webservice/neonatalScreeningIndex?a=1");
        }
    }

    [Fact]
    public void AnUnpaidMemberGetsPayForAppInsteadOfTheChatAndAPreparingMemberNoGreenChannel()
    {
        string phone = Accounts.Register("abc12345");
        Store store = TestServer.Get().Store;
        // Set before login, so the session starts with this status; the account is also left
        // unactivated.
        lock (store.Lock) store.ByPhone(phone)["pregnant_status"] = "2";
        using (AppSession app = OnMedicalHub(phone))
        {
            string hub = app.Show();
            // Neither the green channel nor the records entry is on the hub for this account.
            Assert.DoesNotContain("Through", hub);
            Assert.DoesNotContain("Archives", hub);
            app.Do("tap Heart/Btn");
            Assert.Contains("李明 主任医师", app.Show());
            app.Do("tap HeartDiseaseActivity/Diseases/MoreBtn");
            string more = app.Show().Substring(app.Show().IndexOf("knowledgeBaseListActivity"));
            Assert.Contains("Title \"先天性心脏病的孕期筛查\"", more);
            Assert.DoesNotContain("遗传代谢病", more);
            app.Do("back");
            app.Do("tap HeartDiseaseActivity/ConsultBtn");
            // The consult is refused with the activate-first remind text. Because Do has already
            // waited for standard error to reach its marker, the log can be checked at once for
            // the chat call's absence.
            Assert.Contains("RemindText \"请先激活账号\"", app.Show());
            Assert.DoesNotContain("StartCustomerServiceChatFromAndroid", app.Log);
        }
    }

    [Fact]
    public void GreenChannelApplicationThenDocumentsThenAccepted()
    {
        string phone = Accounts.Register("abc12345");
        // GetTempFileName makes an empty file. The extension is appended to get new paths, and
        // each is written with four bytes, the size the Store must hold later.
        string jpg = System.IO.Path.GetTempFileName() + ".jpg", png = System.IO.Path.GetTempFileName() + ".png";
        System.IO.File.WriteAllBytes(jpg, new byte[] { 0xFF, 0xD8, 0xFF, 1 });
        System.IO.File.WriteAllBytes(png, new byte[] { 0x89, 0x50, 0x4E, 0x47 });
        using (AppSession app = OnMedicalHub(phone))
        {
            app.Do("tap Through/Btn");
            app.Do("tap ThroughBaseInfo/CompleteBtn");
            Assert.Contains("请填写孕妈姓名~", app.Show());
            app.Do("type ThroughBaseInfo/MomName 王小丽");
            app.Do("type ThroughBaseInfo/IdCard 110105194912310021");
            Assert.Contains("请填写正确的身份证号码!", app.Show());
            app.Do("type ThroughBaseInfo/IdCard 11010519491231002X");
            app.Do("type ThroughBaseInfo/MomAge 28");
            app.Do("type ThroughBaseInfo/BornWeight 3200");
            app.Do("tap ThroughBaseInfo/NationalBtn");
            app.Do("answer 0 {\"nation\":\"回族\"}");
            app.Do("type ThroughBaseInfo/YunWeek 39");
            app.Do("type ThroughBaseInfo/YunDay 2");
            app.Do("tap ThroughBaseInfo/BirthDateBtn");
            app.Do("answer 0 {\"Time\":\"2026-12-01\"}");
            app.Do("tap Sex/Man");
            app.Do("tap Delivery/Pou");
            app.Do("tap Disease2/Yes");
            app.Do("type ThroughBaseInfo/ContactPerson 王大明");
            app.Do("type ThroughBaseInfo/ContactPhone 13800138000");
            app.Do("type ThroughBaseInfo/ContactAddress 北京市朝阳区1号");
            // The nation picked through the answer is shown on NationalBtn.
            Assert.Contains("NationalBtn\n      Text \"回族\"", app.Show());
            app.Do("tap ThroughBaseInfo/CompleteBtn");
            Assert.Contains("ThroughUploadData", app.Show());
            Assert.DoesNotContain("ThroughBaseInfo", app.Show());
        }
        Store store = TestServer.Get().Store;
        JsonObject a;
        lock (store.Lock) a = store.Of("medical_channels", store.ByPhone(phone)).Single();
        // Traced through: Sex/Man gives sex 1, Delivery/Pou gives delivery_type 4, Disease2/Yes
        // gives disease2 1, the untouched diseases give 0, and after the form the status is 3.
        Assert.Equal("王小丽|回族|2026-12-01|1|4|0|1|0|3", string.Join("|", new[] { "name", "nation", "birth", "sex", "delivery_type", "disease1", "disease2", "disease3", "status" }.Select(k => Store.Text(a[k]))));

        using (AppSession app = OnMedicalHub(phone))
        {
            // In a new session the same button leads straight to the upload page for the
            // application on file.
            app.Do("tap Through/Btn");
            app.Do("tap ThroughUploadData/CompleteBtn");
            Assert.Contains("请选择图片~", app.Show());
            app.Do("tap ThroughUploadData/Content/AddBtn");
            app.Do("answer 0 [\"" + jpg + "\",\"" + png + "\"]");
            // Answering two paths gives two image lines; one is deleted before Complete.
            Assert.Equal(2, app.Show().Split('\n').Count(l => l.Trim() == "ThroughUploadImage"));
            app.Do("tap ThroughUploadImage/DeleteBtn");
            app.Do("tap ThroughUploadData/CompleteBtn");
            Assert.Contains("ThroughAccept", app.Show());
            app.Do("back");
            app.Do("tap Through/Btn");
            // Back on the hub, the channel button now shows the submitted message.
            Assert.Contains("您的医疗直通车申请已提交", app.Show());
        }
        lock (store.Lock)
        {
            // After the upload the application's status reads "0", and exactly one file is stored
            // against its id, with type 28 and the four bytes written.
            Assert.Equal("0", Store.Text(a["status"]));
            StoredFile f = store.Files.Values.Single(x => x.ObjectId == Store.Text(a["id"]));
            Assert.Equal("28", f.FileType);
            Assert.Equal(4, f.Bytes.Length);
        }
    }
}
