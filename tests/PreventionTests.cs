using System.Linq;
using ServerStandIn;
using Xunit;

/// <summary>J09, J10, J22: the prevention hub, ask an expert, articles, search, detail pages and favourites.</summary>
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
            store.ByPhone(phone)["due_date"] = "2027-03-01";
        }
        return AppSession.LoggedIn(phone);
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
            lock (store.Lock) Assert.Equal("101", Store.Text(store.Of("collections", store.ByPhone(phone)).Single()["id"]));

            app.Do("tap knowledgeBaseListActivity/SearchBtn");
            Assert.Contains("Placeholder \"备孕常识\"", app.Show());
            app.Do("type SocialSearch/Search 作息");
            app.Do("tap SocialSearch/SearchBtn");
            shown = app.Show();
            Assert.Contains("备孕期间的作息", shown.Substring(shown.IndexOf("SocialSearch")));
            Assert.DoesNotContain("备孕前要做哪些准备", shown.Substring(shown.IndexOf("SocialSearch")));
            app.Do("tap SocialSearch/List/Viewport/Content/HealthyNormalListItem");
            shown = app.Show();
            Assert.Contains("KnowledgeDetail", shown);
            Assert.Contains("viewKnowledge?id=102&fontSize=", app.Log);
        }
    }
}
