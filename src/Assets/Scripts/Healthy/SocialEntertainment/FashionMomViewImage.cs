using UnityEngine;
using Selbenex;
using LitJson;
using UnityEngine.UI;

/// <summary>
/// Tile for one fashion-mom entry. Start downloads "imgurl" when it is non-empty. A click creates a
/// FashionMom window, hands it this entry and pushes it in from the bottom. mData must be set
/// before Start.
/// </summary>
public class FashionMomViewImage : SelbenexMonobehaviour
{
    public RawImage mImage;
    public Button mButton;
    [HideInInspector]
    public JsonData mData;

    private SelbenexImageDownloader mHeaderdownloader;

    void Awake()
    {
        mButton.onClick.AddListener(OnClickButton);
    }

    private void Start()
    {
        mHeaderdownloader = mImage.gameObject.AddComponent<SelbenexImageDownloader>();
        if (!string.IsNullOrEmpty(mData.optString("imgurl")))
        {
            mHeaderdownloader.Download(mData.optString("imgurl"),1);
        }
    }

    private void OnClickButton()
    {
        GameObject mPrefab = SelbenexUtil.Instantiate("UIPrefabs/Healthy/SocialEntertainment/FashionMom");
        FashionMom mFahionMom = mPrefab.GetComponent<FashionMom>();
        // Set before FashionMom.Start, which reads mData through showDetail unless pushType is
        // "main".
        mFahionMom.mData = mData;
        Debug.Log(mData.ToJson());
        ViewManager.inst.ShowWindow(mPrefab, null, Transition.PushInFromBottom);
    }
}
