/*
 * Shows one knowledge-article entry. Start adds an image downloader to the image's object, loads
 * "imgurl" into it, and fills the title and an author line from mData. The click button opens the
 * KnowledgeDetail window and passes it the same mData.
 */
using UnityEngine;
using Selbenex;
using LitJson;
using UnityEngine.UI;

public class YunMaBaoDian : MonoBehaviour
{
    public RawImage mImage;
    public Text title;
    public Text articleText;
    public Button clickBtn;
    public JsonData mData;
    private SelbenexImageDownloader mDownloader;
    void Start()
    {
        clickBtn.onClick.AddListener(showDetail);
        mDownloader = mImage.gameObject.AddComponent<SelbenexImageDownloader>();
        // mData must be assigned before Start runs. If it is not, the image, title and author text
        // keep their prefab values.
        if (mData != null)
        {
            mDownloader.Download(mData.optString("imgurl"), 0);
            title.text = mData.optString("title");
            articleText.text = "作者：" + mData.optString("author");
        }
    }

    /// <summary>
    /// 查看详情
    /// </summary>
    private void showDetail()
    {
        GameObject item = SelbenexUtil.Instantiate("UIPrefabs/Repository/KnowledgeDetail");
        ViewManager.inst.ShowWindow(item, mData, Transition.PushInFromBottom);

    }

}
