/*
 * Shows one person from a friend list as an avatar and a name, and acts on a tap according to the
 * mClickType value that the owning list wrote into the row data. A tap either opens the person's
 * detail window, or opens a role-picking dialog whose result posts a joinFamily request, or posts
 * an addGroupMember request for a group. Both requests go through the HTTP component created in
 * Awake, which shows a loading indicator around each call. On success the cell shows a toast and
 * broadcasts a message for other views.
 */
using UnityEngine.UI;
using Selbenex;
using LitJson;
using System;
using UnityEngine;

public class NewFriendCell : SelbenexCachedListViewItem, ISelbenexHttpReciever
{
    public Button btn_bg;
    public RawImage iv_img;
    public Text tv_name;
    private JsonData mData;
    private SelbenexHttpRequest request;
    private SelbenexImageDownloader mHeaderDownloader;


    private void Awake()
    {
        // The downloader is attached to the avatar image's object; ShowData passes it each row's
        // imgurl.
        mHeaderDownloader = iv_img.gameObject.AddComponent<SelbenexImageDownloader>();
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);

    }

    private void Start()
    {
        btn_bg.onClick.AddListener(mClickToDetailInfoEvent);

    }

    private void mClickToDetailInfoEvent()
    {

        // An empty or unknown mClickType matches no branch, so the tap does nothing. myFriend and
        // myDoctor open the same detail window with this row's data.
        if ("myFriend".Equals(mData.optString("mClickType")))
        {
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/FriendsAndMessege/FriemdDetailInfoActivity"), mData, Transition.PushInFromBottom, null, true);
        }
        else if ("ChooseFamilyRole".Equals(mData.optString("mClickType")))
        {

            GameObject mDail = SelbenexUtil.Instantiate("UIPrefabs/MyHome/DialogSelectRole");
            mDail.GetComponent<LDDIalogSelectRole>().SetOnResultCallback(mSelectRoleSuccess);
            // The dialog gets the shared family-role data rather than this row; the chosen role
            // comes back through mSelectRoleSuccess.
            ViewManager.inst.ShowMaskWindow(mDail, MireDex.mFamilyRoleData, Transition.PushInFromBottom, null, false);
        }
        else if ("myDoctor".Equals(mData.optString("mClickType")))
        {
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/FriendsAndMessege/FriemdDetailInfoActivity"), mData, Transition.PushInFromBottom, null, true);
        }
        else if ("groupDoctor".Equals(mData.optString("mClickType")))
        {
            requestAdddoctor(mData.optString("group_id"));

        }

    }


    /// <summary>
    /// Invites the person in this row, by their id, into the group whose id the caller reads from
    /// the row's group_id field.
    /// </summary>
    private void requestAdddoctor(string group_id)
    {
        JsonData data = new JsonData();
        data["userid"] = MireDex.userInfo.getUid();
        data["token"] = MireDex.userInfo.getToken();
        data["group_id"] = group_id;
        data["member_id"] = mData.optString("id");
        request.RequestUrlByPost("/webservice/addGroupMember", data, "1");
    }
    private void mSelectRoleSuccess(JsonData selectData)
    {
        // A null selection means no role was picked, and nothing is sent.
        if (selectData != null)
        {
            if (MireDex.familyId == null)
            {
                ViewManager.inst.ShowToast("您不是家主哦~");
            }
            // The request combines the family id, the picked role's value field and this row's
            // person id.
            JsonData optJsonData = new JsonData();
            optJsonData["userid"] = MireDex.userInfo.getUid();
            optJsonData["token"] = MireDex.userInfo.getToken();
            optJsonData["family_id"] = MireDex.familyId;
            optJsonData["role"] = selectData.optString("value");
            optJsonData["member_id"] = mData.optString("id");

            request.RequestUrlByPost("/webservice/joinFamily", optJsonData, "1");
            Debug.LogError("family_id:" + MireDex.familyId + " role:" + selectData.optString("value") + " member_id:" + mData.optString("id"));


        }
    }
    public override void UpdateViewWithData(object data, int index)
    {
        // Null data leaves the previous row's content on screen, because mData and the display
        // change only when data is present.
        if (data != null)
        {
            mData = (JsonData)data;
            ShowData();
        }


    }

    /// <summary>
    /// A non-empty description takes precedence over the nickname as the shown name; for example, a
    /// description of "Mom" is shown instead of the nickname.
    /// </summary>
    private void ShowData()
    {
        // The avatar download starts before the name is set, using the row's imgurl.
        mHeaderDownloader.Download(mData.optString("imgurl"), 0);
        if (!string.IsNullOrEmpty(mData.optString("description")))
        {
            tv_name.text = mData.optString("description");
        }
        else
        {
            tv_name.text = mData.optString("nickname");
        }
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        // The endpoint path tells the two successful requests apart. The broadcast names must
        // match whatever listeners in other views subscribe to.
        if ("/webservice/joinFamily".Equals(url))
        {
            ViewManager.inst.ShowToast("成功邀请加入家庭~");
            //隐藏添加好友界面
            Messenger.Broadcast("HideLDMyFriendsActivity");
        }
        else if ("/webservice/addGroupMember".Equals(url))
        {
            ViewManager.inst.ShowToast("成功邀请加入工作站~");
            Messenger.Broadcast("BC_ADD_DOCTOR_GROUP_SUCCESS");
        }

    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestStart(string url)
    {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();

    }
}
