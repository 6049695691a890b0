/*
 * Binds one family-member row from a home object and a member object, and listens for the
 * "ShowDeleteImage" broadcast to decide whether this row shows a delete button. Deleting asks for
 * confirmation, posts a removal request through the row's own HTTP request component, and hides
 * the row on success. setDataShow must run before any broadcast or click, because those handlers
 * read the stored home and member data.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

/// <summary>
/// 家庭信息里的一个家庭成员：头像、昵称和家庭角色。
/// 家庭创建者点“管理”（ShowDeleteImage）后，除自己以外的成员显示删除按钮，可以把成员移出家庭
/// </summary>
public class MemberOfFamilyLayout : SelbenexView, ISelbenexHttpReciever
{
    public RawImage iv_img;
    public Text tv_name;
    public Text tv_role;
    public Button btn_delete;

    private JsonData mHomeData;
    private JsonData mMemberData;
    private SelbenexHttpRequest mRequest;

    void Awake()
    {
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
        btn_delete.onClick.AddListener(mClickDeleteEvent);
        btn_delete.gameObject.SetActive(false);
        // Every row subscribes in Awake and unsubscribes in OnDestroy, so one broadcast updates
        // all rows that exist at that moment.
        Messenger.AddListener<string>("ShowDeleteImage", mShowDeleteImage);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener<string>("ShowDeleteImage", mShowDeleteImage);
    }

    public void setDataShow(JsonData homeData, JsonData memberData)
    {
        mHomeData = homeData;
        mMemberData = memberData;
        tv_name.text = memberData.optString("nickname");
        tv_role.text = memberData.optString("role_name");
        if (!string.IsNullOrEmpty(memberData.optString("imgurl")))
        {
            // The image is downloaded only when a url is present; otherwise the prefab's image
            // stays as it is.
            iv_img.gameObject.AddComponent<SelbenexImageDownloader>().Download(memberData.optString("imgurl"), 0);
        }
    }

    //“管理”：进入管理状态，显示删除按钮；“完成”：隐藏
    void mShowDeleteImage(string managerText)
    {
        // The button can show only when the current user created the family and this row is not
        // that user. Null home data always hides it.
        bool canDelete = mHomeData != null && mHomeData.optString("create_id").Equals(MireDex.userInfo.getUid())
            && !mMemberData.optString("id").Equals(MireDex.userInfo.getUid());
        // Any text other than "管理" hides the button, even for a creator.
        btn_delete.gameObject.SetActive("管理".Equals(managerText) && canDelete);
    }

    void mClickDeleteEvent()
    {
        ViewManager.inst.ShowDialog("确定将" + mMemberData.optString("nickname") + "移出家庭吗？", mClickSureDelete);
    }

    void mClickSureDelete(object data)
    {
        JsonData json = new JsonData();
        json["userid"] = MireDex.userInfo.getUid();
        json["token"] = MireDex.userInfo.getToken();
        // The family id comes from the home object given to setDataShow, not from the member.
        json["family_id"] = mHomeData.optString("id");
        json["member_id"] = mMemberData.optString("id");
        mRequest.RequestUrlByPost("/webservice/removeFamilyMember", json, "1");
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if ("/webservice/removeFamilyMember".Equals(url))
        {
            ViewManager.inst.ShowToast("已移出家庭");
            // The row is only deactivated, not destroyed, so it stays subscribed to the broadcast
            // until OnDestroy.
            gameObject.SetActive(false);
        }
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestStart(string url)
    {
    }

    public void OnRequestEnd(string url)
    {
    }
}
