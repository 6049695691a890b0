/*
 * Renders one row of the video list. The list view hands each row a JSON entry, which fills the
 * title and, when imgurl is non-empty, starts an image download into the row's image. Tapping the
 * row background opens the entry's url in a web view, using its title.
 */
using UnityEngine;
using Selbenex;
using LitJson;
using UnityEngine.UI;

public class BabyVideoCell : SelbenexCachedListViewItem
{
    private JsonData mData;
    private JsonData childrenData;
    public Text tv_title;
    public Button btn_bg;
    public RawImage iv_title;
    private SelbenexImageDownloader mDownloader;
    void Awake()
    {
        // Added in Awake so the downloader exists before the list view first calls
        // UpdateViewWithData.
        mDownloader = iv_title.gameObject.AddComponent<SelbenexImageDownloader>();
    }

    // Use this for initialization
    void Start()
    {
        btn_bg.onClick.AddListener(mClickBgEvent);
    }
    private void mClickBgEvent()
    {
        SelbenexUtil.Log(" 请求");
        //查看详情
        SelbenexNativeManager.inst.StartWebViewFromMobile(mData.optString("url"), mData.optString("title"), "0");
    }
    public override void UpdateViewWithData(object data, int index)
    {
        mData = (JsonData)data;
        showData();
    }
    private void showData()
    {
        RalraRix.ChangeTextContent(mData.optString("title"), tv_title, 1);
        // With no imgurl no download starts, so the RawImage keeps whatever texture it already
        // holds.
        if (!string.IsNullOrEmpty(mData.optString("imgurl")))
        {
            mDownloader.Download(mData.optString("imgurl"), 1);
        }
    }
}
