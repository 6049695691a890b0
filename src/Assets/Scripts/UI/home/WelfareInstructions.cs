/*
 * Fetches one image entry from the server, scales it to a 750-unit width and shows it in a scroll
 * view, splitting tall images into stacked slices. It also manages a one-time claim button whose
 * state is kept in the cache under "ReceiveWelfare". Awake creates the request and downloader
 * components, Start sends the request, and OnRequestSuccess passes the first list item to
 * SetImage. SetImage then sizes mContentRectform. The request start and end callbacks show and
 * hide the loading icon.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Selbenex;

public class WelfareInstructions : SelbenexView,ISelbenexHttpReciever {
    public Button mBut;
    public RawImage image;
    public RectTransform mContentRectform;
    public ScrollRect mScrollRect;
    public GameObject loadingIcon;
    private SelbenexHttpRequest _request;
    private SelbenexImageDownloader mHeaderdownloader;
    /// <summary>
    /// Image height scaled to a 750 width. SetImage sets it before AddTailoringImage reads it to
    /// size each slice.
    /// </summary>
    private float height;
	// Use this for initialization
	private void Awake () {
        // The receiver must be set here, before Start sends the request.
        _request = this.gameObject.AddComponent<SelbenexHttpRequest>();
        _request.SetReciever(this);
        if (loadingIcon)
        {
            loadingIcon.SetActive(false);
        }
        mHeaderdownloader = image.gameObject.AddComponent<SelbenexImageDownloader>();
        mBut.onClick.AddListener(OnClickBut);
        // The flag written by OnClickBut keeps the button disabled every time this view opens
        // again.
        if ("receive".Equals(RalraRix.GetCacheData("ReceiveWelfare")))
        {
            Text txt = mBut.GetComponentInChildren<Text>();
            txt.text = "已领取";
            mBut.interactable = false;
        }
	}

    void Start () {
        RequestWelfareInstructions();
	}

    void OnClickBut()
    {
        // An activate value of "0" opens the pay view and leaves the button enabled, so the user
        // can claim later.
        if (MireDex.userInfo.GetActivate()=="0")
        {
            RalraRix.ShowPayView();
        }
        else
        {
            ViewManager.inst.ShowDialog("领取成功~", null, null, null, string.Empty);
            // This key and value must match the check in Awake for the claimed state to persist.
            RalraRix.StorageCacheData("ReceiveWelfare", "receive");
            Text txt = mBut.GetComponentInChildren<Text>();
            txt.text = "已领取";
            mBut.interactable = false;
        }
        
    }

    #region ISelbenexHttpReciever implementation

    void RequestWelfareInstructions()
    {
        JsonData mData = new JsonData();
        mData["userid"] = MireDex.userInfo.getUid();
        mData["token"] = MireDex.userInfo.getToken();
        mData["file_type"] = "29";
        mData["now_page"] = "1";
        // With a page size of 1, only the first entry is ever used.
        mData["page_size"] = "1";
        _request.RequestUrlByPost("/webservice/getFileListByCondition", mData, "1");
    }

    #endregion
    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status,msg);
    }

    public void OnRequestSuccess(string url, LitJson.JsonData data)
    {
        
        if("/webservice/getFileListByCondition".Equals(url))
        {
            JsonData mDataJsonObject = data["list"];
            // A missing or empty list leaves the content unsized and loads no image.
            if (mDataJsonObject != null && mDataJsonObject.Count > 0)
            {
                JsonData mJsonData = mDataJsonObject[0];
                Debug.LogError("      "+mJsonData.ToJson());
                SetImage(mJsonData);
            }

        }
    }

    public void OnRequestStart(string url)
    {
        if (loadingIcon)
        {
            loadingIcon.SetActive(true);
        }
    }

    public void OnRequestEnd(string url)
    {
        if (loadingIcon)
        {
            loadingIcon.SetActive(false);
        }
    }

    /// <summary>
    /// 展示图片
    /// </summary>
    /// <param name="mJsonData">Json object.</param>
    void SetImage(JsonData mJsonData)
    {
        // For example, a 1200x2400 image gives 2400*750/1200 = 1500.
        height = mJsonData.optFloat("height", -1) * 750f / mJsonData.optFloat("width", -1);
        // The 1500 threshold is checked against the source pixel height, not the scaled height.
        if (mJsonData.optFloat("height", -1) > 1500)
        {
            AddTailoringImage(mJsonData);
        }
        else
        {
            mHeaderdownloader.Download(mJsonData.optString("real_name"), 2);
        }
        mContentRectform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }

    /// <summary>
    /// 将大于1500的图片，进行图片截取算法
    /// </summary>
    void AddTailoringImage(JsonData mJsonData)
    {
        float mHeight = mJsonData.optFloat("height", -1);
        float mWidth = mJsonData.optFloat("width", -1);

        // For a 750x3200 image: sum = 3 slices, fraction = 200, lastVideoHeight = 200,
        // restImageHeight = 1500.
        int sum = Mathf.CeilToInt(mHeight / (1500f));
        float fraction = mHeight - (sum - 1) * (1500f);
        float actualHeight = mWidth;
        float lastVideoHeight = (750f * fraction) / actualHeight;
        float restImageHeight = (750f * (1500f)) / mWidth;
        for (int i = 0; i < sum; i++)
        {
            GameObject cell = SelbenexUtil.Instantiate("UIPrefabs/Healthy/SocialEntertainment/FashionMomContentImage");
            FashionMomContentImage contentImage = cell.GetComponent<FashionMomContentImage>();
            // Each slice is requested by its 1-based index put in front of real_name.
            contentImage.DownloaderImage(("" + (i + 1) + mJsonData.optString("real_name")));
            RectTransform rectTransform = cell.GetComponent<RectTransform>();
            rectTransform.SetParent(mContentRectform);
            rectTransform.anchorMin = new Vector2(0, 0);
            rectTransform.anchorMax = new Vector2(1, 1);
            // Every slice but the last covers a full 1500 source pixels. The last takes the
            // remainder.
            if (i == (sum - 1))
            {
                rectTransform.sizeDelta = new Vector2(0, -(height - lastVideoHeight));
            }
            else
            {
                rectTransform.sizeDelta = new Vector2(0, -(height - restImageHeight));
            }
            // The "+ i" moves each slice up one unit, so neighbouring slices overlap slightly.
            rectTransform.anchoredPosition3D = new Vector2(0, -restImageHeight * i + i);
            rectTransform.localScale = Vector3.one;
        }


    }

}
