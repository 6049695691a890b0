/*
 * Renders one recipient row with an avatar (downloaded, or defImg when there is no URL), a label,
 * a sex icon, a choice mark and a send-status indicator. A tap flips the row's "isChoose" in the
 * shared JsonData, writes it back to the list view and tells ChoosePeople. It also reacts to the
 * "ChangeIsChoose" and "qunfaxiaoxistatusbianhual" broadcasts, with listeners added in Awake and
 * removed in OnDestroy.
 */
using LitJson;
using Selbenex;
using UnityEngine;
using UnityEngine.UI;

public class ChooseUserCell : SelbenexCachedListViewItem
{
    public Button btn_bg;
    public RawImage iv_img;
    public Image iv_sex, chooseImage;
    public Text tv_name;
    public Image iv_progress, iv_result;
    public Sprite sp_progress, sp_ok, sp_error;

    private JsonData mData;
    public Texture2D defImg;
    public Sprite img_sex_boy, img_sex_girl, chooseYes, chooseNo;
    private SelbenexImageDownloader mHeaderDownloader;

    /// <summary>
    /// The row index from UpdateViewWithData, used to write the changed row back through
    /// UpdateDataWithIndex.
    /// </summary>
    private int mDataindex;
    /// <summary>
    /// A local copy of the row's "isChoose": 0 means unselected and any other value means selected.
    /// </summary>
    private int isChoose;

    /// <summary>
    /// 群发成员的ID
    /// </summary>
    private string id;
    /// <summary>
    /// Resolved in Start by searching upward from ViewParent.
    /// </summary>
    private ChoosePeople choosePeople;
    private void Awake()
    {

        mHeaderDownloader = iv_img.gameObject.AddComponent<SelbenexImageDownloader>();
        btn_bg.onClick.AddListener(OnClickBackBut);
        Messenger.AddListener<bool>("ChangeIsChoose", ChangeIsChoose);
        Messenger.AddListener<string, int>("qunfaxiaoxistatusbianhual", SendStatusChange);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener<bool>("ChangeIsChoose", ChangeIsChoose);
        Messenger.RemoveListener<string, int>("qunfaxiaoxistatusbianhual", SendStatusChange);
    }

    private void Start()
    {
        choosePeople = ViewParent.GetComponentInParent<ChoosePeople>();
    }

    /// <summary>
    /// The cell reacts only when its id is one whole part of the '~'-joined string, so "3~8"
    /// matches ids "3" and "8" but not "38". Status 0 shows the rotating progress icon, 1 shows
    /// sp_ok and 2 shows sp_error, and the progress icon is hidden the first time a result appears.
    /// </summary>
    private void SendStatusChange(string userid, int status)
    {
        if (mData == null)
        {
            SelbenexUtil.Log("mdata为空");
        }
        SelbenexUtil.Log(id + "[===shou到消息===" + userid);
        if (System.Array.IndexOf(userid.Split('~'), id) >= 0)
        {
            SelbenexUtil.Log("这是发送结果===== " + mData.optString("nickname"));
            switch (status)
            {
                case 0:
                    if (!iv_progress.gameObject.active)
                    {
                        iv_progress.gameObject.SetActive(true);
                    }
                    iv_progress.sprite = sp_progress;
                    SelbenexTweener.BeginRotateTween(iv_progress.gameObject, Vector3.forward, 360, 0, null, 1, true, 0, null);
                    break;
                case 1:
                    if (!iv_result.gameObject.active)
                    {
                        iv_progress.gameObject.SetActive(false);
                        iv_result.gameObject.SetActive(true);
                    }
                    iv_result.sprite = sp_ok;
                    break;
                case 2:
                    if (!iv_result.gameObject.active)
                    {
                        iv_progress.gameObject.SetActive(false);
                        iv_result.gameObject.SetActive(true);
                    }
                    iv_result.sprite = sp_error;
                    break;
            }
        }
    }

    /// <summary>
    /// isChoose is re-read from the data so a recycled cell shows this row's state and not the
    /// previous one.
    /// </summary>
    public override void UpdateViewWithData(object data, int index)
    {
        if (data != null)
        {
            mData = (JsonData)data;
            SelbenexUtil.Log("用户信息=== " + mData.ToJson());
            mDataindex = index;
            isChoose = mData.optInt("isChoose");
            ShowData();
        }
    }

    private void ShowData()
    {
        // id is refreshed on each bind so status matching follows the row currently displayed.
        id = mData.optString("id");
        if (string.IsNullOrEmpty(mData.optString("imgurl")))
        {
            iv_img.texture = defImg;
        }
        else
        {
            mHeaderDownloader.Download(mData.optString("imgurl"), 0);
        }

        // The label prefers description, but AddOrDeleteData still receives the nickname.
        if (!string.IsNullOrEmpty(mData.optString("description")))
        {
            tv_name.text = mData.optString("description");
        }
        else
        {
            tv_name.text = mData.optString("nickname");
        }

        // A sex of 1 shows the boy icon, and any other value shows the girl icon.
        if (mData.optInt("sex") == 1)
        {
            iv_sex.sprite = img_sex_boy;
        }
        else
        {
            iv_sex.sprite = img_sex_girl;
        }

        if (isChoose == 0)
        {
            chooseImage.sprite = chooseNo;
        }
        else
        {
            chooseImage.sprite = chooseYes;
        }
    }

    private void OnClickBackBut()
    {
        if (isChoose == 0)
        {
            chooseImage.sprite = chooseYes;
            isChoose = 1;
        }
        else
        {
            chooseImage.sprite = chooseNo;
            isChoose = 0;
        }
        // Written into the shared JsonData before UpdateDataWithIndex so the list view and later
        // rebinds see the new flag.
        mData["isChoose"] = isChoose;
        ViewParent.UpdateDataWithIndex(mData, mDataindex);
        choosePeople.AddOrDeleteData(mData.optString("nickname"), mData.optString("id"));

    }

    /// <summary>
    /// Changes only the sprite; isChoose and mData are not touched here, since ChoosePeople
    /// rewrites the flags in the shared data itself.
    /// </summary>
    private void ChangeIsChoose(bool isChange)
    {
        if (!isChange)
        {
            chooseImage.sprite = chooseNo;
        }
        else
        {
            chooseImage.sprite = chooseYes;
        }
    }


}
