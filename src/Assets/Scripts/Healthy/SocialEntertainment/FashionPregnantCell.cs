/*
 * Fills a recycled list cell with an article's image, title, author, category icon and collected
 * state, and toggles that state through the server. Awake creates the HTTP request and image
 * downloader components, and UpdateViewWithData binds each new entry. A collection button click
 * posts an add or remove request, and the OnRequestSuccess callback then updates both the UI and
 * mData. Tapping the cell opens the knowledge detail window with the same data.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class FashionPregnantCell : SelbenexCachedListViewItem, ISelbenexHttpReciever
{
    public Image mCollectionImage; 
    public RawImage mImage;
    public Text title;
    public Text articleText;
    public Text collectionText;
    public Button mCollectionBut;
    public Button clickBtn;
    public Image iv_type;

    public Sprite mYSCImg;
    public Sprite mWSCImg;
    public Sprite img_mianmianjudao;
    public Sprite img_stunnerDevelopmentPlan;
    public Sprite img_farewell_glass_heart;
    public Sprite img_style_life;
    private JsonData mData;
    private SelbenexImageDownloader mDownloader;
    private SelbenexHttpRequest mRequest;

    private void Awake()
    {
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        mDownloader = mImage.gameObject.AddComponent<SelbenexImageDownloader>();
    }

    private void Start()
    {
        clickBtn.onClick.AddListener(showDetail);
        mCollectionBut.onClick.AddListener(OnClickCollectionBut);
    }

    public override void UpdateViewWithData(object data, int index)
    {
        mData = data as JsonData;
        // An empty imgurl starts no download, so this method leaves the image the cell last
        // showed.
        if (!string.IsNullOrEmpty(mData.optString("imgurl")))
        {
            mDownloader.Download(mData.optString("imgurl"),0);
        }
        ShowData();
        title.text = mData.optString("title");
        articleText.text="作者：" + mData.optString("author");
        // Only "0" and "1" change the collected display; any other value leaves the previous
        // sprite and text.
        if ("0".Equals(mData.optString("is_collect")))
        {
            mCollectionImage.sprite = mWSCImg;
            collectionText.text = "收藏";
        }
        else if ("1".Equals(mData.optString("is_collect")))
        {
            mCollectionImage.sprite = mYSCImg;
            collectionText.text = "已收藏";
        }
    }

    private void ShowData()
    {
        // Only these four type codes set an icon; other codes keep the sprite from the cell's
        // previous data.
        string type = mData.optString("type_code");
        if ("K5001".Equals(type))
        {
            iv_type.sprite = img_mianmianjudao;
        }
        else if ("K5002".Equals(type))
        {
            iv_type.sprite = img_stunnerDevelopmentPlan;
        }
        else if ("K5003".Equals(type))
        {
            iv_type.sprite = img_farewell_glass_heart;
        }
        else if ("K5004".Equals(type))
        {
            iv_type.sprite = img_style_life;
        }
    }

    private void OnClickCollectionBut()
    {
        // The label text serves as the current state, so it has to stay in step with is_collect.
        if ("收藏".Equals(collectionText.text))
        {
            // T10 entries are collected with type "2", and K10, K20 and K30 with type "1"; other
            // codes send no request.
            if ("T10".Equals(mData.optString("code")))
            {
                RequestAddCollection("2");
            }
            else if ("K10".Equals(mData.optString("code")) || "K20".Equals(mData.optString("code")) || "K30".Equals(mData.optString("code")))
            {
                RequestAddCollection("1");
            }
        }
        else if ("已收藏".Equals(collectionText.text))
        {
            RequestRemoveCollection();
        }
    }

    private void showDetail()
    {
        GameObject detailView = SelbenexUtil.Instantiate("UIPrefabs/Repository/KnowledgeDetail");
        SelbenexUtil.Log("=======" + mData.ToJson());
        ViewManager.inst.ShowWindow(detailView, mData, Transition.PushInFromBottom);
    }

    private void RequestAddCollection(string type)
    {
        // Nothing is sent unless JudgeLogin returns true.
        if (RalraRix.JudgeLogin())
        {
            JsonData mJson = new JsonData();
            mJson["userid"] = (JsonData)MireDex.userInfo.getUid();
            mJson["token"] = (JsonData)MireDex.userInfo.getToken();
            // The server identifies the article by the entry's "id", sent as kid.
            mJson["kid"] = (JsonData)mData.optString("id");
            mJson["type"] = (JsonData)type;
            mRequest.RequestUrlByPost("/webservice/addCollection", mJson);
        }
    }

    private void RequestRemoveCollection()
    {
        if (RalraRix.JudgeLogin())
        {
            JsonData mJson = new JsonData();
            mJson["userid"] = (JsonData)MireDex.userInfo.getUid();
            mJson["token"] = (JsonData)MireDex.userInfo.getToken();
            mJson["kid"] = (JsonData)mData.optString("id");
            mRequest.RequestUrlByPost("/webservice/removeCollection", mJson);
        }
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if (url.Equals("/webservice/addCollection"))
        {
            // Writing is_collect back into mData keeps the state when the cell is rebound to the
            // same entry; the display changes only after the server confirms, not on click.
            mData["is_collect"] = (JsonData)"1";
            mCollectionImage.sprite = mYSCImg;
            collectionText.text = "已收藏";
        }
        else if (url.Equals("/webservice/removeCollection"))
        {
            mData["is_collect"] = (JsonData)"0";
            mCollectionImage.sprite = mWSCImg;
            collectionText.text = "收藏";
        }
    }

    public void OnRequestError(string url, string status, string msg)
    {
        // Errors leave the display unchanged and are passed to RalraRix.HandleError.
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestStart(string url)
    {
    }

    public void OnRequestEnd(string url)
    {
    }
}
