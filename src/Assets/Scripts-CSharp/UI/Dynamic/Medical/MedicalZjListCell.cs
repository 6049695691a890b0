/*
 * Binds one expert entry to a list cell: it loads the entry's image and shows its name and
 * description. On click, it opens the entry's url in a web view titled with its name.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class MedicalZjListCell : SelbenexCachedListViewItem
{
    public RawImage mImage;
    public Text title;
    public Text tv_desc;
    public Button clickBtn;
    private JsonData mData;
    private SelbenexImageDownloader mDownloader;

    private void Awake()
    {
        mDownloader = mImage.gameObject.AddComponent<SelbenexImageDownloader>();
    }

    private void Start()
    {
        clickBtn.onClick.AddListener(showDetail);
    }

    public override void UpdateViewWithData(object data, int index)
    {
        mData = data as JsonData;
        mDownloader.Download(mData.optString("imgurl"), 0);
        title.text = mData.optString("name");
        tv_desc.text = mData.optString("description");
    }

    private void showDetail()
    {
        // Relies on UpdateViewWithData having set mData; url is the field the list activity copies
        // from desc_url.
        SelbenexNativeManager.inst.StartWebViewFromMobile(mData.optString("url"), mData.optString("name"), "0");
    }
}
