/*
 * Shows one news item in a cached list. UpdateViewWithData stores the JSON record, starts an image
 * download when the record has an imgurl, and fills the title and time labels. The button opens a
 * detail window with that same record.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Selbenex;

public class NewsInformationCell : SelbenexCachedListViewItem
{
    public RawImage mImage;
    public Text title;
    public Text time;
    public Button clickBtn;

    private SelbenexImageDownloader mDownloader;
    private JsonData mData;

    void Awake()
    {
        // Added once in Awake, so one downloader on the image object serves every record this cell
        // is bound to.
        mDownloader = mImage.gameObject.AddComponent<SelbenexImageDownloader>();
    }
    // Use this for initialization
    void Start()
    {
        clickBtn.onClick.AddListener(showDetail);
    }

    public override void UpdateViewWithData(object data, int index)
    {
        mData = data as JsonData;
        SelbenexUtil.Log(" ================= " + mData.ToJson());
        if (!string.IsNullOrEmpty(mData.optString("imgurl")))
        {
            mDownloader.Download(mData.optString("imgurl"), 1);
        }
            showData();
    }

    void showData()
    {
        title.text = mData.optString("title");
        time.text = "发布时间：" + mData.optString("publish_time");
    }
    void showDetail() 
    {
        GameObject temp = SelbenexUtil.Instantiate("UIPrefabs/Repository/KnowledgeDetail") as GameObject;
        // mData is the record bound most recently, so a recycled cell opens whatever it currently
        // shows.
        ViewManager.inst.ShowWindow(temp, this.mData, Transition.PushInFromBottom);
    }
    

}
