/*
 * Lists the doctor's users and lets the doctor open a group chat or add a user with an invite
 * code. OnViewShown takes a string type: "2" picks the title from the user's reg_type, any other
 * value gets a fixed title, and "1" also sends is_activate with the friend list request. The
 * friend list reply rebuilds the table and caches each user's remark, nickname and image url. A
 * successful invite reloads the list with type "2".
 */
using Selbenex;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DoctorUserView : SelbenexView, ISelbenexHttpReciever
{
    public Text mTitle;
    public Button mGroupChat;

    public Button mAddFirend;

    /// <summary>
    /// Holds the last friend list received, which is passed to the group chat window; it stays null
    /// until the first reply arrives.
    /// </summary>
    public JsonData mFriendData;

    private SelbenexHttpRequest request;

    private SelbenexCachedTableView mListView;
    private GameObject FriendPrefab;
    private GameObject FriendTitlePrefab;
    private List<object> mDataList = new List<object>();
    /// <summary>
    /// Kept parallel to mDataList: entry i is the prefab used for row i.
    /// </summary>
    private List<GameObject> mPrefabList = new List<GameObject>();

    void Awake()
    {
        mGroupChat.onClick.AddListener(OnClickGroupChat);
        mAddFirend.onClick.AddListener(mClickAddFriendEvent);
    }

    void Start()
    {
        FriendTitlePrefab = SelbenexUtil.GetPrefab("UIPrefabs/Main/Doctor/DoctorTitleCell");
        FriendPrefab = SelbenexUtil.GetPrefab("UIPrefabs/Main/Doctor/DoctorUserCell");
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
        mListView = GetComponentInChildren<SelbenexCachedTableView>();
    }

    public override void OnViewShown(object data, object result)
    {
        if (data != null)
        {
            // data must be a string. With "2" and a reg_type other than "8" or "2", the title
            // stays unchanged.
            if ((string)data == "2")
            {
                if (MireDex.userInfo.getReg_type() == "8")
                {
                    mTitle.text = "我的用户";
                }
                else if (MireDex.userInfo.getReg_type() == "2")
                {
                    mTitle.text = "已扫码用户";
                }
            }
            else
            {
                mTitle.text = "已付费用户";
            }

            RequestUserData((string)data);
        }
        // The add-friend button shows for reg_type "8" and hides for "2"; any other type keeps its
        // current state.
        if (MireDex.userInfo != null)
        {
            if (MireDex.userInfo.getReg_type() == "8")
            {
                mAddFirend.gameObject.SetActive(true);
            }
            else if (MireDex.userInfo.getReg_type() == "2")
            {
                mAddFirend.gameObject.SetActive(false);
            }
        }
    }

    private void OnClickGroupChat()
    {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/Doctor/ChoosePeople"), mFriendData, Transition.PushInFromBottom, null, true);
    }

    private void mClickAddFriendEvent()
    {
        ViewManager.inst.ShowInputFieldDialog("请输入邀请码", OnclickInputFieldSave, "邀请");
    }

    private void OnclickInputFieldSave(object data)
    {
        JsonData srcData = new JsonData();
        srcData["userid"] = MireDex.userInfo.getUid();
        srcData["token"] = MireDex.userInfo.getToken();
        // The dialog's input is sent as the invite code.
        srcData["code"] = data.ToString();
        request.RequestUrlByPost("/webservice/addMemberDoctorByCode", srcData, "1");
    }

    private void RequestUserData(string typeData)
    {
        JsonData srcData = new JsonData();
        srcData["userid"] = MireDex.userInfo.getUid();
        srcData["token"] = MireDex.userInfo.getToken();
        // type is always 1, and is_activate is sent only for type "1", so "2" requests the list
        // without that field.
        srcData["type"] = 1;
        if (typeData == "1")
        {
            srcData["is_activate"] = typeData;
        }
        request.RequestUrlByPost("/webservice/getFriendList", srcData, "1");
    }

    #region 网络请求

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if ("/webservice/getFriendList".Equals(url))
        {
            JsonData tempData = data["list"];
            mFriendData = tempData;
            mDataList.Clear();
            mPrefabList.Clear();
            // Row 0 is a title row that carries the string "Doctor" as its data and uses the title
            // prefab.
            mDataList.Add("Doctor");
            mPrefabList.Add(FriendTitlePrefab);

            for (int i = 0; i < tempData.Count; i++)
            {
                JsonData temp = tempData[i];
                temp["mClickType"] = "myDoctor";
                mDataList.Add(temp);
                mPrefabList.Add(FriendPrefab);

                string description = temp.optString("description");
                string userid = temp.optString("id");
                // A remark is cached only when it is non-empty, so an earlier cached remark
                // survives an empty one; nickname and image url are overwritten for every row.
                if (!string.IsNullOrEmpty(description))
                {
                    MessageUtil.StorageCacheData("reamrks" + userid, description);
                }
                MessageUtil.StorageCacheData("nickname" + userid, temp.optString("nickname"));
                MessageUtil.StorageCacheData("imageurl" + userid, temp.optString("imgurl"));
            }
            mListView.InitTableViewWith(mDataList, mPrefabList);
        }
        else if ("/webservice/addMemberDoctorByCode".Equals(url))
        {
            ViewManager.inst.ShowToast("添加用户成功~");
            // Reloads with type "2" so the newly added user is listed.
            RequestUserData("2");
        }
    }

    public void OnRequestStart(string url)
    {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }

    #endregion
}
