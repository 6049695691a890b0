/*
 * List cell for one person. UpdateViewWithData stores the row's JsonData and draws the avatar,
 * name and sex icon, and a tap acts according to the row's mClickType. "myFriend" and "myDoctor"
 * open the detail window, "ChooseFamilyRole" opens a role dialog whose choice invites the person
 * into the family, and "groupDoctor" adds them to a group. Those two requests answer through the
 * receiver methods below; any other click type does nothing.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class FriendCell : SelbenexCachedListViewItem, ISelbenexHttpReciever
{
    public Button btn_bg;
    public RawImage iv_img;
    public Image iv_sex;
    public Text tv_name;
    public Texture2D defImg, img_sex_boy, img_sex_girl;
    JsonData mData;
    SelbenexHttpRequest request;
    SelbenexImageDownloader mHeaderDownloader;

    /// <summary>
    /// Created once per cell in Awake, so a recycled cell reuses one downloader and one request
    /// instead of adding components for each row.
    /// </summary>
    void Awake()
    {
        mHeaderDownloader = iv_img.gameObject.AddComponent<SelbenexImageDownloader>();
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
    }

    void Start()
    {
        btn_bg.onClick.AddListener(mClickToDetailInfoEvent);
    }

    void mClickToDetailInfoEvent()
    {
        if ("myFriend".Equals(mData.optString("mClickType")))
        {
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/FriendsAndMessege/FriemdDetailInfoActivity"),
                mData, Transition.PushInFromBottom);
        } else if ("ChooseFamilyRole".Equals(mData.optString("mClickType")))
        {
            var dialog = SelbenexUtil.Instantiate("UIPrefabs/MyHome/DialogSelectRole");
            dialog.GetComponent<LDDIalogSelectRole>().SetOnResultCallback(mSelectRoleSuccess);
            ViewManager.inst.ShowMaskWindow(dialog, MireDex.mFamilyRoleData, Transition.PushInFromBottom, null, false);
        } else if (("myDoctor".Equals(mData.optString("mClickType"))))
        {
            ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/FriendsAndMessege/FriemdDetailInfoActivity"),
                mData, Transition.PushInFromBottom);
        } else if (("groupDoctor".Equals(mData.optString("mClickType"))))
        {
            requestAdddoctor(mData.optString("group_id"));
        }
    }

    /// <summary>
    /// Posts addGroupMember with the given group and this row's id as the member; OnRequestSuccess
    /// handles the reply.
    /// </summary>
    void requestAdddoctor(string group_id)
    {
        var data = new JsonData();

        data["userid"] = MireDex.userInfo.getUid();
        data["token"] = MireDex.userInfo.getToken();

        data["group_id"] = group_id;
        data["member_id"] = mData.optString("id");

        request.RequestUrlByPost("/webservice/addGroupMember", data, "1");
    }

    /// <summary>
    /// Runs when the role dialog returns, and a null choice does nothing. Without a family id, the
    /// user is told they are not the family head and no request is sent. Otherwise joinFamily
    /// receives the chosen role's value and this row's id.
    /// </summary>
    void mSelectRoleSuccess(JsonData selectData)
    {
        if (selectData != null)
        {
            if (MireDex.familyId==null)
            {
                ViewManager.inst.ShowToast("您不是家主哦~");
                return;
            }
            var data = new JsonData();
            data["userid"] = MireDex.userInfo.getUid();
            data["token"] = MireDex.userInfo.getToken();
            data["family_id"] = MireDex.familyId;
            data["role"] = selectData.optString("value");
            data["member_id"] = mData.optString("id");
            request.RequestUrlByPost("/webservice/joinFamily", data, "1");
        }
    }

    public override void UpdateViewWithData(object data, int index)
    {
        if (data != null)
        {
            mData = (JsonData) data;
            ShowData();
        }
    }

    /// <summary>
    /// An empty imgurl shows defImg at once; otherwise the downloader fills the image. Only sex 1
    /// gets the boy icon, so 2, 0 or a missing value all show the girl icon. A new Sprite is built
    /// from the texture on every update.
    /// </summary>
    void ShowData()
    {
        if (string.IsNullOrEmpty(mData.optString("imgurl")))
        {
            iv_img.texture = defImg;
        }
        else
        {
            mHeaderDownloader.Download(mData.optString("imgurl"), 0);
        }

        if (!string.IsNullOrEmpty(mData.optString("description")))
        {
            tv_name.text = mData.optString("description");
        }
        else
        {
            tv_name.text = mData.optString("nickname");
        }

        if (mData.optInt("sex") == 1)
        {
            iv_sex.sprite = Sprite.Create(img_sex_boy, new Rect(0, 0, img_sex_boy.width, img_sex_boy.height),
                Vector2.zero);
        }
        else
        {
            iv_sex.sprite = Sprite.Create(img_sex_girl, new Rect(0, 0, img_sex_girl.width, img_sex_girl.height),
                Vector2.zero);
        }
    }

    /// <summary>
    /// After a success toast, joinFamily broadcasts HideLDMyFriendsActivity and addGroupMember
    /// broadcasts BC_ADD_DOCTOR_GROUP_SUCCESS, so listeners elsewhere can react.
    /// </summary>
    public void OnRequestSuccess(string url, JsonData data)
    {
        if ("/webservice/joinFamily".Equals(url))
        {
            ViewManager.inst.ShowToast("成功邀请加入家庭~");
            Messenger.Broadcast("HideLDMyFriendsActivity");
        } else if ("/webservice/addGroupMember".Equals(url))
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
