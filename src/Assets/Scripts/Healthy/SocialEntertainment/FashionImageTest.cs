/*
 * Acts as a recycled list cell for one gallery entry. It loads the entry's image and updates the
 * parent's title when the list centers on it. On click it opens a FashionBigImage over the gallery
 * while the gallery scales up from its reduced size to full scale.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;
using DG.Tweening;

public class FashionImageTest : SelbenexCachedListViewItem
{
    public RawImage image;
    public Button mButton;

    // 点击的是第几个
    private int mCurrentIndex;
    private FashionMomTest mFashionMom;
    private SelbenexImageDownloader mHeaderdownloader;
    private JsonData mData;
    private float height;
    // Animation Time
    private float duration = 0.3f;

    private void Awake()
    {
        mButton.onClick.AddListener(OnClickButton);
    }

    private void Start()
    {
        mFashionMom = gameObject.GetComponentInParent<FashionMomTest>();
        // Each cell subscribes to the list's center event once, in Start.
        mFashionMom.listView.onCenter += OnCenterView;
    }

    public override void UpdateViewWithData(object data, int index)
    {
        mCurrentIndex = index;
        mData = (JsonData)data;

        JsonData mJsonData = mData["data"];

        // Cells are rebound with new data, so the downloader component is added only the first
        // time.
        if (mHeaderdownloader == null)
        {
            mHeaderdownloader = image.gameObject.AddComponent<SelbenexImageDownloader>();
        }
        height = mJsonData.optFloat("height", -1) * 750 / mJsonData.optFloat("width", -1);
        // A scaled height above 5000 at width 750 selects download mode 0; anything else uses mode
        // 1.
        if (height > 5000f)
        {
            mHeaderdownloader.Download(mJsonData.optString("imgurl"),0);
        }
        else
        {
            mHeaderdownloader.Download(mJsonData.optString("imgurl"),1);
        }
    }

    private void OnClickButton()
    {
        mFashionMom.GallaryView.transform.SetSiblingIndex(1);

        // Create FashionBigImage 
        GameObject mPrefab = SelbenexUtil.Instantiate("UIPrefabs/Healthy/SocialEntertainment/FashionBigImage");
        FashionBigImage mFashionBigImage = mPrefab.GetComponent<FashionBigImage>();
        mFashionBigImage.type = 1;
        // With type 1 the big image shifts its content 375 units left in Start; mData carries the
        // "index" used later for swiping.
        mFashionBigImage.mData = mData;
        SelbenexUtil.AttachToParent(mFashionMom.GallaryView.transform, mPrefab);

        // 计算Gallary对应的大小
        float width = 0.53333336f;
        // These match the factors FashionBigImage.OnPointerClick scales back down to, so opening
        // and closing meet at the same size.
        float height = 600f / ((750f * Screen.height / Screen.width) - 128f);

        // 将Galary实例缩放回正常大小，然后像左边划动，随之出现FashionBigImage
        SelbenexTweener.BeginScaleTween(mFashionMom.GallaryView, new Vector2(width, height), Vector3.one, null, duration);
    }

    private void OnCenterView(int index)
    {
        // Compares against the entry's own "index" field, not mCurrentIndex.
        if (index == mData.optInt("index"))
        {
            JsonData mJsonData = mData["data"];
            mFashionMom.mTitleText.text = mJsonData.optString("title");
        }
    }

    private Color RandomColor()
    {
        float r = Random.Range(0f, 1f);
        float g = Random.Range(0f, 1f);
        float b = Random.Range(0f, 1f);

        Color c1 = new Color(r, g, b);

        return c1;
    }
}
