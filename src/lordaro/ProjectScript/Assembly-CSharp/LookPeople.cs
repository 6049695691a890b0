/*
 * Shows a popup with another user's profile: nickname, avatar, gender icon, and buttons to chat,
 * open their detail page, or close. OnViewShown stores the passed JsonData in mData and fills the
 * UI, and every button handler then reads mData, so the view must be shown with non-null data
 * before a button is pressed. Awake registers this view as the receiver of its request component,
 * so the add and remove friend posts report back through OnRequestSuccess and OnRequestError.
 */
using UnityEngine;
using LitJson;
using Selbenex;
using UnityEngine.UI;

/// <summary>
/// 查看别人界面
/// </summary>
public class LookPeople : SelbenexHttpRequestView
{
    public Sprite mBoySpr;
    public Sprite mGirlSpr;
    public Button mCanCleBut, mAddFriendBut,mLookKJBut,mBackBut;
    public RawImage mHeaderImage;
    public Image mSexImage;
    public Text mIsFriendText,mNameText;
    /// <summary>
    /// 查看的用户信息
    /// </summary>
    JsonData mData;
    /// <summary>
    /// 网络请求
    /// </summary>
    SelbenexHttpRequest mRequest;
    /// <summary>
    /// 头像下载
    /// </summary>
    SelbenexImageDownloader mHeaderdownloader;
    void Awake()
    {
        // SetReciever routes this component's results to this view's request overrides.
        mRequest = this.gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        // The downloader sits on the avatar image's object; ShowData later starts the avatar
        // download through it.
        mHeaderdownloader = mHeaderImage.gameObject.AddComponent<SelbenexImageDownloader>();
        mBackBut.onClick.AddListener(OnClickBack);
        // Cancel and back do the same thing: both only hide the popup.
        mCanCleBut.onClick.AddListener(OnClickBack);
        mAddFriendBut.onClick.AddListener(OnClickAddFriend);
        mLookKJBut.onClick.AddListener(OnClickLookKongJian);


    }

    void Start()
    {

    }

    /// <summary>
    /// 页面被打开
    /// </summary>
    public override void OnViewShown(object data, object result)
    {
        // With null data, mData keeps its previous value and the UI is not refreshed.
        if (data != null)
        {
            mData = (JsonData)data;
            Debug.LogWarning("个人数据为~~~~~   " + mData.ToJson());
            ShowData();
        }
    }

    void ShowData() {
        mNameText.text = mData.optString("nickname");
        // The download only starts for a non-empty url; otherwise the avatar keeps whatever it
        // showed before.
        if (!string.IsNullOrEmpty(mData.optString("imgurl")))
        {
            mHeaderdownloader.Download(mData.optString("imgurl"), 0);
        }
        // Sex "1" picks the boy sprite and "2" the girl sprite; any other value leaves the current
        // sprite unchanged.
        if ("1".Equals(mData.optString("sex")))
        {
            mSexImage.sprite=mBoySpr;
        }else if ("2".Equals(mData.optString("sex"))){
            mSexImage.sprite=mGirlSpr;
        }

        // When viewing your own profile, add-friend is disabled and the space button's first child
        // label is renamed to the personal center.
        if (mData.optString("id")==MireDex.userInfo.getUid()) {//等于自己
            mAddFriendBut.interactable = false;
            mLookKJBut.transform.GetChild(0).GetComponent<Text>().text = "个人中心";
        }
    }

    #region 请求方法
    /// <summary>
    /// 添加好友
    /// </summary>
    void RequestAddFriend()
    {
        if (RalraRix.JudgeLogin(false))
        {
            JsonData useridData = new JsonData();
            useridData["userid"] = MireDex.userInfo.getUid();
            useridData["token"] = MireDex.userInfo.getToken();
            useridData["friend_id"] = mData.optString("id");
            mRequest.RequestUrlByPost("/webservice/addFriend", useridData, "1");
        }
    }

    /// <summary>
    /// 删除好友
    /// </summary>
    void RequestDeleGateFriend()
    {
        JsonData useridData = new JsonData();
        useridData["userid"] = MireDex.userInfo.getUid();
        useridData["token"] = MireDex.userInfo.getToken();
        useridData["friend_id"] = mData.optString("id");
        mRequest.RequestUrlByPost("/webservice/removeFriend", useridData, "1");
    }
    #endregion
    #region 按钮点击
    /// <summary>
    /// Opens a chat with the viewed user only when logged in, stopping music first, then closes the
    /// popup in every case.
    /// </summary>
    void OnClickAddFriend() {
        if (RalraRix.JudgeLogin(false))
        {
            BaByPlayMusic.Instance.Stop();
            MessageUtil.StartChatInterface(mData.optString("id"), mData.optString("nickname"), mData.optString("imgurl"), string.Empty);

        }
        OnClickBack();
    }
    void OnClickLookKongJian() {
        // The popup closes first. A logged-in user viewing themselves opens the personal center
        // from the bottom; every other case opens the friend detail page with mData.
        OnClickBack();
        if (MireDex.isLogin == 1)
        {
            BaByPlayMusic.Instance.Stop();
            if (mData.optString("id").Equals(MireDex.userInfo.getUid()))//等于自己
            {
                ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/PersonCenter/PersonCenterActivity"), null, Transition.PushInFromBottom, null, true);
            }
            else {
                ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/FriendsAndMessege/FriemdDetailInfoActivity"), mData, Transition.PushInFromRight, null, false);
            }
        }
        else {
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/FriendsAndMessege/FriemdDetailInfoActivity"), mData, Transition.PushInFromRight, null, false);
        }
    }

    /// <summary>
    /// 返回
    /// </summary>
    void OnClickBack()
    {
        ViewManager.inst.HideMaskWindow(gameObject, null, Transition.FadeHalfOut,null, false, true);
    }
    #endregion
    void OnDestroy()
    {
        // Resets the static Follow.isMoving flag to 0 whenever this popup is destroyed.
        Follow.isMoving = 0;
    }
    #region httpRequest回调
    public override void OnRequestSuccess(string url, JsonData data)
    {
        // The url tells the two posts apart; it must match the path strings passed to
        // RequestUrlByPost.
        if (url.Equals("/webservice/addFriend"))
        {
            ViewManager.inst.ShowToast("您已成功发送添加好友申请，请等待对方回复！");
        }
        else if (url.Equals("/webservice/removeFriend"))
        {
            // After a removal, the friend label is reset to the add-friend text.
            mIsFriendText.text = "加为好友";
            ViewManager.inst.ShowToast("删除好友成功~");
        }
    }

    public override void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public override void OnRequestStart(string url)
    {

    }

    public override void OnRequestEnd(string url)
    {

    }
    #endregion


}
