/*
 * Shows a friend's page with the friend's name and picture, then lists the friend's children.
 * OnViewShown takes the friend's JsonData, fills in the header and posts a getFriendChildList
 * request with the user's id and token. The request object created in Start sends the reply back
 * to the receiver methods. For the matching url, HandlerJson builds the table rows. Start has to
 * have run before a request is posted, because it creates the request and the lists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using LitJson;
using Selbenex;
using UnityEngine.Events;
//全职宝宝主页
public class LDFriendSpaceActivity : SelbenexView, ISelbenexHttpReciever
{

    public Button mBackBut;
    public RawImage iv_img;
    public Text tv_friend_name;

    SelbenexHttpRequest request;
    SelbenexCachedTableView mListView;
    GameObject itemPrefab;
    GameObject defGrayLinePrefab;

    /// <summary>
    /// Parallel lists: entry i of textData is the data for row i, and entry i of prefabList is the
    /// cell prefab that displays it.
    /// </summary>
    List<object> textData;
    List<GameObject> prefabList;

    /// <summary>
    /// The friend record passed in by OnViewShown. It supplies description, nickname, imgurl and
    /// id.
    /// </summary>
    JsonData mData;
    void Start()
    {
        textData = new List<object>();
        prefabList = new List<GameObject>();
        itemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/MyHome/BabyMyHomeCell");
        defGrayLinePrefab = SelbenexUtil.GetPrefab("UIPrefabs/MyHome/DefGrayLineCell");
        mBackBut.onClick.AddListener(back);
        mListView = GetComponentInChildren<SelbenexCachedTableView>();
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);

    }
    public override void OnViewShown(object data, object result)
    {
        // When data is null, nothing is shown and no request is sent.
        if (data != null)
        {
            mData = (JsonData)data;
            ShowData();
            initData();
        }
    }

    void ShowData()
    {
        // The description wins over the nickname. For example, an empty description with nickname
        // "Amy" shows "Amy".
        if (!string.IsNullOrEmpty(mData.optString("description")))
        {
            tv_friend_name.text = mData.optString("description");
        }
        else
        {
            tv_friend_name.text = mData.optString("nickname");
        }

        iv_img.gameObject.AddComponent<SelbenexImageDownloader>().Download(mData.optString("imgurl"));
    }

    void initData()
    {
        JsonData json = new JsonData();
        json["userid"] = MireDex.userInfo.getUid();
        json["token"] = MireDex.userInfo.getToken();
        json["friend_id"] = mData.optString("id");
        request.RequestUrlByPost("/webservice/getFriendChildList", json, "1");
    }
    void back()
    {
        ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToRight, null, false);
    }

    #region *******************ISelbenexHttpReciever MetHODS********************

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }
    public void OnRequestSuccess(string url, JsonData data)
    {
        // Replies from any other url are ignored, and the children array is read from the "list"
        // field.
        if ("/webservice/getFriendChildList".Equals(url))
        {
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
    #endregion

    /// <summary>
    ///处理json数据
    /// </summary>
    /// <param name="data"></param>
    void HandlerJson(JsonData data)
    {
        SelbenexUtil.Log("请求到好友空间宝宝链表============================================" + data.ToJson());
        // The first row is the gray separator line, paired with empty data, so the children begin
        // at index 1.
        textData.Add(new JsonData());
        prefabList.Add(defGrayLinePrefab);
        for (int i = 0; i < data.Count; i++)
        {
            JsonData _data = data[i];
            // Each child is marked with isFriend "1" before it is stored as row data.
            _data["isFriend"] = "1";
            textData.Add(_data);
            prefabList.Add(itemPrefab);
        }

        // Both lists are passed together, and the table uses them as data and prefab pairs.
        mListView.InitTableViewWith(textData, prefabList);
    }
}
