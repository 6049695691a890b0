/*
 * Loads the user's friend list and shows it as a table of NewFriendCell rows, with a button that
 * opens the add-friend window. The string passed when the view is shown is stored as mClickType
 * and written into every row's JsonData before the rows reach the table, so each cell knows what a
 * tap should do. While building the rows, it also caches each friend's remark, nickname and image
 * url under keys that end with the friend's id.
 */
using UnityEngine.UI;
using Selbenex;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class NewMyFriend : SelbenexView ,ISelbenexHttpReciever
{
    public Button btn_add;
    public JsonData mFriendData;
    private SelbenexHttpRequest request;
    private SelbenexCachedTableView mListView;
    private GameObject FriendPrefab;//朋友
    private List<object> mDataList = new List<object>();
    private List<GameObject> mPrefabList = new List<GameObject>();
    private string mClickType =string.Empty;
    private void Awake()
	{ 
        btn_add.onClick.AddListener (mClickAddFriendEvent);
        mListView = GetComponentInChildren<SelbenexCachedTableView>();
        FriendPrefab = SelbenexUtil.GetPrefab("UIPrefabs/New/MineCenter/NewFriendCell");
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
		
	}

	public override void OnViewShown(object data, object result) 
	{
        if (data != null)
        {
            // A null argument keeps the previous mode; a non-null argument must be a string,
            // because it is cast directly.
            mClickType = (string)data;
        }
        RequestFriendList();
	}

    private void RequestFriendList()
    {
        JsonData data = new JsonData();
        data["userid"] = MireDex.userInfo.getUid();
        data["token"] = MireDex.userInfo.getToken();
        request.RequestUrlByPost("/webservice/getFriendList", data, "1");
    }

    private void mClickAddFriendEvent()
    {
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/FriendsAndMessege/AddFriendActivity"), null, Transition.PushInFromBottom, null, true);
    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if ("/webservice/getFriendList".Equals(url))
        {
           // Passes only the response's list array on, so a response without it cannot be
           // rendered.
           HandlerJson(data["list"]);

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
    /// <summary>
    /// Rebuilds the data and prefab lists in parallel: index j in both lists describes the same
    /// row, and every row uses the same cell prefab.
    /// </summary>
    private void HandlerJson(JsonData data)
    {
        mFriendData = data;
        // 清空数据
        mDataList.Clear();
        mPrefabList.Clear();
        for (int j = 0; j < data.Count; j++)
        {
            JsonData tempObject = data[j];
            // Writes into the response's own objects, so mFriendData also carries the mClickType
            // field.
            tempObject["mClickType"] = mClickType;
            mDataList.Add(tempObject);
            mPrefabList.Add(FriendPrefab);

            string tempremarks = data[j].optString("description");
            string tempId = data[j].optString("id");
            // A remark is cached only when it is non-empty, while nickname and image url are
            // always cached. For example, id 42 uses the keys reamrks42, nickname42 and
            // imageurl42.
            if (!string.IsNullOrEmpty(tempremarks))
            {
                MessageUtil.StorageCacheData("reamrks" + tempId, tempremarks);
            }
            MessageUtil.StorageCacheData("nickname" + tempId, data[j].optString("nickname"));
            MessageUtil.StorageCacheData("imageurl" + tempId, data[j].optString("imgurl"));
        }
        mListView.InitTableViewWith(mDataList, mPrefabList);
    }

}
