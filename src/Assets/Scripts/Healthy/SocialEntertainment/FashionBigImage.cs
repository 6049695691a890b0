/*
 * Shows one gallery entry as a full-width image inside a scroll view, and lets the user swipe to
 * neighbouring entries or tap back out to the gallery. Start reads the entry's "data" object and
 * scales its height to a 750-unit width. It then either downloads one image or, for source heights
 * above 1500, stacks downloaded slices in the content rect. When a horizontal drag ends, a new
 * FashionBigImage is built for the adjacent entry of the parent FashionMom's galleryData, the
 * gallery scrolls to it, and this view shrinks and is destroyed while the new one slides in. A tap
 * scales the parent back down and recycles its children.
 */
using System.Collections.Generic;
using DG.Tweening;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FashionBigImage : SelbenexView, IPointerClickHandler
{
    public RawImage image;
    public RectTransform mContentRectform;
    public ScrollRect mScrollRect;
    public Button mLookBigImage;
    /// <summary>
    /// The gallery cell sets type 1 on first open, which shifts the content 375 units left in
    /// Start; views created by a swipe get type 2.
    /// </summary>
    [HideInInspector]
    public int type;
    [HideInInspector]
    public JsonData mData;

    private List<object> mAllData;

    // 上一个和下一个的物体
    private GameObject prefab1;

    // 上一个和this的图片
    private RectTransform gameTrans;

    // 父物体转换
    private FashionMom mFashionMom;
    private Transform parentTransform;

    private SelbenexImageDownloader mHeaderdownloader;
    private float height;

    // Animation Time
    private float duration = 0.3f;
    private float Scaleduration = 0.2f;

    private void Start()
    {
        gameTrans = gameObject.transform as RectTransform;
        // The child scroll rect gets a back reference to this view.
        ScrollRectChild childScrollRectt = gameObject.GetComponentInChildren<ScrollRectChild>();
        childScrollRectt.mBigImage = this;

        mFashionMom = gameObject.GetComponentInParent<FashionMom>();
        mAllData = mFashionMom.galleryData;

        parentTransform = gameObject.transform.parent;

        JsonData mJsonData = mData["data"];


        mHeaderdownloader = image.gameObject.AddComponent<SelbenexImageDownloader>();
        // Display height at a fixed width of 750, e.g. a 1500x3000 source gives 3000 * 750 / 1500
        // = 1500.
        height = mJsonData.optFloat("height", -1) * 750 / mJsonData.optFloat("width", -1);
        if (mJsonData.optFloat("height", -1) > 1500)
        {
            AddTailoringImage(mJsonData);
        }
        else
        {
            mHeaderdownloader.Download(mJsonData.optString("fileurl"), 2);
        }

        // The content rect takes the full scaled height so the scroll rect can scroll over the
        // whole image or all of its slices.
        mContentRectform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);

        if (type == 1)
        {
            mContentRectform.localPosition = new Vector3(-375, 0, 0);
        }

        mLookBigImage.onClick.AddListener(OnClickBigImage);
    }

    private void OnClickBigImage()
    {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Healthy/SocialEntertainment/LookFashionBig"), mData, Transition.FadeIn, null, false);
    }

    // Image大于1500被切割
    private void AddTailoringImage(JsonData mJsonData)
    {
        // Each slice covers up to 1500 source pixels of height; e.g. a 750x3200 source gives num =
        // 3, lastHeight = 200, ForthHeight = 1500 and LastHeight = 200.
        float mImageHeight = mJsonData.optFloat("height", -1);
        float mImageWidth = mJsonData.optFloat("width", -1);

        // 切成的图片张数
        int num = Mathf.CeilToInt(mImageHeight / 1500);
        // 最后一个图片的高度
        float lastHeight = mImageHeight % 1500;
        // An exact multiple of 1500 leaves a zero remainder, so the last slice is then a full 1500
        // high.
        if (lastHeight == 0)
        {
            lastHeight = 1500;
        }

        float ForthWidth = mImageWidth;
        float LastHeight = 750 * lastHeight / ForthWidth;
        // 除去最后一张图片后的每一个图片高度
        float ForthHeight = 1500 * 750 / mImageWidth;

        for (int i = 0; i < num; i++)
        {
            GameObject mPrefab = SelbenexUtil.Instantiate("UIPrefabs/Healthy/SocialEntertainment/FashionMomContentImage");
            FashionMomContentImage mFashionMomContentImage = mPrefab.GetComponent<FashionMomContentImage>();
            // A slice URL is the 1-based slice number placed in front of fileurl, e.g. "2"
            // followed by the URL for the second slice.
            mFashionMomContentImage.DownloaderImage((i + 1) + mJsonData.optString("fileurl"));
            RectTransform mPrefabRectTrasform = mPrefab.GetComponent<RectTransform>();
            mPrefabRectTrasform.SetParent(mContentRectform);
            // With stretched anchors a slice's height is the content height plus sizeDelta.y, so
            // subtracting (height - ForthHeight) leaves exactly ForthHeight, or LastHeight for the
            // final slice.
            mPrefabRectTrasform.anchorMin = new Vector2(0, 0);
            mPrefabRectTrasform.anchorMax = new Vector2(1, 1);
            if (i == num - 1)
            {
                mPrefabRectTrasform.sizeDelta = new Vector2(0, -(height - LastHeight));
            }
            else
            {
                mPrefabRectTrasform.sizeDelta = new Vector2(0, -(height - ForthHeight));
            }

            // Each slice moves down by ForthHeight less one unit per index, e.g. 0, -1499, -2998
            // when ForthHeight is 1500.
            mPrefabRectTrasform.anchoredPosition3D = new Vector2(0, -ForthHeight * i + i);

            mPrefabRectTrasform.localScale = Vector3.one;
        }
    }

    public  void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // A drag that ends left of its press point moves to the next entry; any other drag,
        // including one with no horizontal movement, moves to the previous entry.
        if (eventData.position.x - eventData.pressPosition.x < 0)
        {
            // The last entry of galleryData has no successor, so only a toast is shown.
            if (mData.optInt("index") == mAllData.Count - 1)
            {
                ViewManager.inst.ShowToast("已经滑到最后一张了哦~");
                return;
            }

            GameObject mPrefab = SelbenexUtil.Instantiate("UIPrefabs/Healthy/SocialEntertainment/FashionBigImage");
            FashionBigImage mFashionBigImage = mPrefab.GetComponent<FashionBigImage>();
            SelbenexUtil.AttachToParent(parentTransform, mPrefab);
            mFashionBigImage.type = 2;
            // Assigned right after Instantiate, so the new view's Start already sees this data.
            mFashionBigImage.mData = (JsonData)mAllData[mData.optInt("index") + 1];

            mFashionMom.gallery.ScrollTo(mData.optInt("index") + 1);
            // A pivot near the left edge makes the x scale to 0 collapse this view toward the left
            // while the new view slides in from x = 750; RemoveMine destroys this view when the
            // scale tween completes.
            gameTrans.pivot = new Vector2(0.1f, 0.5f);
            SelbenexTweener.BeginScaleTween(gameObject, Vector3.one, new Vector2(0f, 1f), RemoveMine, Scaleduration);
            SelbenexTweener.BeginPosTween(mPrefab, new Vector3(750, 0, 0), Vector3.zero, null, duration, false, 0);
        }
        else
        {
            // The first entry has no predecessor, so only a toast is shown.
            if (mData.optInt("index") == 0)
            {
                ViewManager.inst.ShowToast("已经滑到第一张了哦~");
                return;
            }

            GameObject mPrefab = SelbenexUtil.Instantiate("UIPrefabs/Healthy/SocialEntertainment/FashionBigImage");
            FashionBigImage mFashionBigImage = mPrefab.GetComponent<FashionBigImage>();
            SelbenexUtil.AttachToParent(parentTransform, mPrefab);
            mFashionBigImage.type = 2;
            mFashionBigImage.mData = (JsonData)mAllData[mData.optInt("index") - 1];

            mFashionMom.gallery.ScrollTo(mData.optInt("index") - 1);

            // 设定此图的基点为右or左，从而进行缩放
            gameTrans.pivot = new Vector2(0.9f, 0.5f);
            SelbenexTweener.BeginScaleTween(gameObject, Vector3.one, new Vector2(0f, 1f), RemoveMine, Scaleduration);
            // Mirror of the forward case: this view collapses toward its right edge and the new
            // one slides in from x = -750.
            SelbenexTweener.BeginPosTween(mPrefab, new Vector3(-750, 0, 0), Vector3.zero, null, duration, false, 0);
        }
    }

    /**
      * IPointerClickHandler 添加点击事件回调
      */
    public void OnPointerClick(PointerEventData eventData)
    {
        // parentTransform is only set in Start, so a click before Start has run is ignored.
        if (parentTransform == null)
        {
            return;
        }

        float parentScale = 0.53333336f;
        // Vertical scale of the shrunk gallery, derived from the screen aspect; e.g. 1080x1920
        // gives 600 / (1333.33 - 128) ≈ 0.498. FashionImageTest scales up from these same two
        // factors.
        float mX = 600f / ((750f * Screen.height / Screen.width) - 128f);

        // A click that ends a drag is ignored, so a swipe does not close the view.
        if (!eventData.dragging)
        {
            SelbenexTweener.BeginScaleTween(parentTransform.gameObject, Vector3.one, new Vector2(parentScale, mX), mSeyLastPosition, duration);
        }
    }

    private void mSeyLastPosition()
    {
        // After the shrink, the parent moves to the first sibling and every child of
        // parentTransform, this view included, is recycled.
        gameObject.transform.parent.SetSiblingIndex(0);
        SelbenexUtil.RecycleChildrenFrom(parentTransform);
    }

    private void RemoveMine()
    {
        SelbenexUtil.Destroy(gameObject);
    }
}
