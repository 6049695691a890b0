/*
 * Fills one entry of a cached list view from a JSON object. The pub_time string is split into a
 * time label and year, month and day labels. The first element of know_list sets the headline
 * title and image, and each further element gets its own NewsItemCell placed under mHotPostRect.
 * Awake creates the image downloader that showFirstNew later uses. A click on the background opens
 * the first entry's url in a native web view.
 */
using UnityEngine.UI;
using LitJson;
using UnityEngine;
using Selbenex;
using DG.Tweening;

public class NewsItem : SelbenexCachedListViewItem
{
    public RectTransform mNewsRectTransform;
    public RectTransform mHotPostRect;
    private JsonData mData;
    private JsonData childrenData;

    public Text tv_title;
    public Text tv_time;
    public Text tv_time_year;
    public Text tv_time_month;
    public Text tv_time_day;
    public Button btn_bg;
    public RawImage iv_title;
    private SelbenexImageDownloader mDownloader;


    void Awake()
    {
        mDownloader = iv_title.gameObject.AddComponent<SelbenexImageDownloader>();
        btn_bg.onClick.AddListener(mClickBgEvent);
    }

    public override void UpdateViewWithData(object data, int index)
    {
        mData = (JsonData)data;
        showData();
    }

    private void showData()
    {
        // Recycling happens before the null check, so a reused row that is rebound with null data
        // is left with no stale sub-cells.
        SelbenexUtil.RecycleChildrenFrom(mHotPostRect);
        if (mData == null)
        {
            return;
        }
        ShowTime(mData.optString("pub_time", string.Empty));

        // Kept in a field because mClickBgEvent reads its first element later; with zero entries
        // neither branch runs, and the title and image keep whatever an earlier binding set.
        childrenData = mData["know_list"];
        if (childrenData.Count == 1)
        {
            JsonData childItem = childrenData[0];
            showFirstNew(childItem);
        }
        else if (childrenData.Count > 1)
        {
            JsonData childItem = childrenData[0];
            showFirstNew(childItem);
            SelbenexUtil.Log("超过了一条====================" + childrenData.Count);
            // Index 0 is already shown by showFirstNew; with 3 entries, cells are made for indexes
            // 1 and 2, and only index 2 is flagged isLast.
            for (int i = 1; i < childrenData.Count; i++)
            {
                GameObject cellItem = SelbenexUtil.Instantiate("UIPrefabs/Main/NewsItemCell");
                NewsItemCell newcell = cellItem.GetComponent<NewsItemCell>();
                if (i == childrenData.Count - 1)
                {
                    newcell.isLast = true;
                }
                // Assigned right after instantiation and before the cell's Start runs, which is
                // where NewsItemCell reads it.
                newcell.mData = childrenData[i];
                SelbenexUtil.AttachToParent(mHotPostRect, cellItem);
            }
        }
    }

    /// <summary>
    /// Expects "yyyy-MM-dd HH:mm"; a string with other than one space sets nothing, and a date part
    /// without exactly three dash parts still sets tv_time but leaves the date labels unchanged.
    /// </summary>
    private void ShowTime(string time)
    {
        if (string.IsNullOrEmpty(time))
        {
            return;
        }
        string[] strArray1 = time.Split(' ');
        if (strArray1.Length != 2)
        {
            return;
        }
        SelbenexUtil.Log(strArray1[0] + "===strArray1----strArray2 ===" + strArray1[1]);
        tv_time.text = strArray1[1];
        string[] strArray = strArray1[0].Split('-');
        if (strArray.Length != 3)
        {
            return;
        }
        tv_time_year.text = strArray[0];
        tv_time_month.text = strArray[1] + "月";
        tv_time_day.text = strArray[2];
    }

    private void showFirstNew(JsonData item)
    {
        if (item == null)
        {
            return;
        }
        RalraRix.ChangeTextContent(item.optString("title"), tv_title, 1);
        mDownloader.Download(item.optString("imgurl"), 1);
    }

    /// <summary>
    /// Always opens entry 0 of know_list; the JsonData only carries the url and a fixed title into
    /// the native call.
    /// </summary>
    private void mClickBgEvent()
    {
        JsonData childItem = childrenData[0];
        JsonData data = new JsonData();
        data["title"] = "孕期小报";
        data["url"] = childItem.optString("url");
        SelbenexNativeManager.inst.StartWebViewFromMobile(data.optString("url"), data.optString("title"), "0");
    }

}
