/*
 * Shows one extra news entry under a NewsItem. The owner sets mData and isLast right after
 * instantiation, and Start later fills in the title and image and sets the separator line. A click
 * opens the entry's url in a native web view with a fixed title.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Selbenex;

public class NewsItemCell : SelbenexView
{
    public Text tv_title;
    public Image iv_title;
    public Button btn_bg;
    public Image Line;

    public JsonData mData;
    private SelbenexImageDownloader mDownloader;
    public bool isLast;
    void Awake()
    {
        mDownloader = iv_title.gameObject.AddComponent<SelbenexImageDownloader>();
        btn_bg.onClick.AddListener(mClickBgEvent);
    }

    void Start()
    {
        ShowData();
    }

    private void ShowData()
    {
        if (mData != null)
        {
            RalraRix.ChangeTextContent(mData.optString("title"), tv_title, 2);
            mDownloader.Download(mData.optString("imgurl"), 1);
        }
        // isLast defaults to false, so every cell except the last keeps its separator visible.
        if (isLast)
        {
            Line.gameObject.SetActive(false);
        }
        else {
            Line.gameObject.SetActive(true);
        }

    }

    private void mClickBgEvent()
    {
        JsonData data = new JsonData();
        data["title"] = "孕期小报";
        data["url"] = mData.optString("url");
        SelbenexNativeManager.inst.StartWebViewFromMobile(data.optString("url"), data.optString("title"), "0");
    }

}
