/*
 * Shows one picture in the fashion gallery and opens a large view of it when clicked. OnUpdateView
 * receives the wrapper object that FashionMom builds for each detail item, with the item stored
 * under "data", and starts an image download for it. OnClicked builds a FashionBigImage under the
 * parent FashionMom's GallaryView and tweens that view's scale. The parent FashionMom is looked up
 * in Start, and OnClicked depends on it.
 */
using DG.Tweening;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class FashionImage : SelbenexGalleryItem
{
    public RawImage image;

    private FashionMom mFashionMom;

    private SelbenexImageDownloader mHeaderdownloader;
    private JsonData mData;

    private float duration = 0.3f;

    private void Start()
    {
        mFashionMom = gameObject.GetComponentInParent<FashionMom>();
    }

    public override void OnUpdateView(object data)
    {
        mData = (JsonData)data;

        JsonData mJsonData = mData["data"];

        mHeaderdownloader = image.gameObject.AddComponent<SelbenexImageDownloader>();
        // A missing height reads as -1, so it takes the else branch; only a height above 1500
        // selects the file name prefixed with "1".
        if (mJsonData.optFloat("height", -1) > 1500)
        {
            mHeaderdownloader.Download("1" + mJsonData.optString("fileurl"), 1);
        }
        else
        {
            mHeaderdownloader.Download(mJsonData.optString("fileurl"), 1);
            Debug.LogError("http://images.example/upload/midd/"+mJsonData.optString("fileurl"));
        }
    }

    public override void OnClicked(object data)
    {
        // Moves the gallery view to the second position among its siblings, which changes its draw
        // order before the big image is attached under it.
        mFashionMom.GallaryView.transform.SetSiblingIndex(1);

        // Create FashionBigImage 
        GameObject mPrefab = SelbenexUtil.Instantiate("UIPrefabs/Healthy/SocialEntertainment/FashionBigImage");
        FashionBigImage mFashionBigImage = mPrefab.GetComponent<FashionBigImage>();
        mFashionBigImage.type = 1;
        mFashionBigImage.mData = (JsonData)data;
        SelbenexUtil.AttachToParent(mFashionMom.GallaryView.transform, mPrefab);

        // 计算Gallary对应的大小
        float width = 0.53333336f;
        // Worked example on a 1080x1920 screen: 750 * 1920 / 1080 = 1333.33, minus 128 gives
        // 1205.33, and 600 / 1205.33 is about 0.498.
        float height = 600f / ((750f * Screen.height / Screen.width) - 128f);

        // 将Galary实例缩放回正常大小，然后像左边划动，随之出现FashionBigImage
        SelbenexTweener.BeginScaleTween(mFashionMom.GallaryView, new Vector2(width, height), Vector3.one, null, duration);
    }
}
