/*
 * Shows a list of the user's homes and sends rename and delete requests for them to the web
 * service. Start creates the HTTP request component, subscribes to the delete-confirmation message
 * and runs InitView. OnViewShown fills the list from the JsonData it is given and relies on
 * InitView having already set mListView. Both request replies arrive in OnRequestSuccess, which
 * updates the cached rows.
 */
using UnityEngine.UI;
using System;
using Selbenex;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class LDManageMyHomeMoreActivity : SelbenexView, ISelbenexHttpReciever
{
    public Button btn_save;

    private SelbenexCachedTableView mListView;
    private GameObject itemPrefab;
    private GameObject defGrayLinePrefab;
    /// <summary>
    /// Row data for the table view, index-aligned with prefabList so that row i uses textData[i]
    /// with prefabList[i].
    /// </summary>
    private List<object> textData;
    private List<GameObject> prefabList;

    private SelbenexHttpRequest request;

    public String family_id;
    public String newName;

    private JsonData mData;

    public override void OnViewShown(object data, object result)
    {
        if (null != data)
        {
            // The data is read as an indexable JsonData array of homes. Each call appends rows
            // without clearing the earlier ones.
            mData = (JsonData)data;
            InitDate();
        }
        mListView.NotifyViewUpdate();
    }
    private void Start()
    {
        prefabList = new List<GameObject>();
        textData = new List<object>();

        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
        // Paired with the RemoveListener in OnDestroy so a destroyed view no longer receives
        // delete confirmations.
        Messenger.AddListener<JsonData>("bc_delete_home_confirm_ok", DeleteOrQuitHome);
        InitView();
    }
    private void OnDestroy()
    {
        Messenger.RemoveListener<JsonData>("bc_delete_home_confirm_ok", DeleteOrQuitHome);
    }

    private void InitView()
    {
        btn_save.onClick.AddListener(mClickSaveEvent);
        btn_save.gameObject.SetActive(false);

        mListView = this.GetComponentInChildren<SelbenexCachedTableView>();

        itemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/MyHome/MyHomeMoreCell");
        defGrayLinePrefab = SelbenexUtil.GetPrefab("UIPrefabs/MyHome/DefGrayLineCell");
    }
    private void mClickSaveEvent()
    {
        // Sends whatever family_id and newName hold at the moment of the click.
        JsonData joson = new JsonData();
        joson["userid"] = MireDex.userInfo.getUid();
        joson["token"] = MireDex.userInfo.getToken();
        joson["family_id"] = family_id;
        // An empty name leaves out the name key entirely.
        if (!string.IsNullOrEmpty(newName))
        {
            joson["name"] = newName;
        }
        request.RequestUrlByPost("/webservice/editFamily", joson, "1");
    }
    private void InitDate()
    {
        // Row 0 is a blank separator row, so homes start at index 1. For example, three homes give
        // four rows.
        textData.Add(new JsonData());
        prefabList.Add(defGrayLinePrefab);
        for (int i = 0; i < mData.Count; i++)
        {
            textData.Add(mData[i]);
            prefabList.Add(itemPrefab);
        }
        mListView.InitTableViewWith(textData, prefabList);
    }
    #region ISelbenexHttpReciever implementation
    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }
    public void OnRequestSuccess(string url, JsonData data)
    {
        // Routes each reply by the URL that was requested.
        if ("/webservice/editFamily".Equals(url))
        {
            HandlerJson(data["family"]);
        }
        if ("/webservice/deleteFamily".Equals(url))
        {
            HandlerJson2(data);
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
    /// Hides the save button again and writes the returned name into the cached row with the same
    /// id.
    /// </summary>
    private void HandlerJson(JsonData data)
    {
        ViewManager.inst.ShowToast("保存成功");
        btn_save.gameObject.SetActive(false);
        for (int i = 0; i < textData.Count; i++)
        {
            JsonData json = (JsonData)textData[i];
            if (json.optString("id").Equals(data.optString("id")))
            {
                json["name"] = data.optString("name");
            }
        }
    }
    /// <summary>
    /// Removes the row whose id equals the returned family_id from both lists at the same index,
    /// which keeps them aligned, and then refreshes the table.
    /// </summary>
    private void HandlerJson2(JsonData data)
    {
        for (int i = 0; i < textData.Count; i++)
        {
            JsonData json = (JsonData)textData[i];
            if (json.optString("id").Equals(data.optString("family_id")))
            {
                textData.RemoveAt(i);
                prefabList.RemoveAt(i);
                mListView.NotifyViewUpdate();
            }
        }
    }

    public void DeleteOrQuitHome(JsonData home)
    {
        // A null home is ignored and sends nothing.
        if (null == home)
        {
            return;
        }
        JsonData joson = new JsonData();
        joson["userid"] = MireDex.userInfo.getUid();
        joson["token"] = MireDex.userInfo.getToken();
        joson["family_id"] = home.optString("id");
        request.RequestUrlByPost("/webservice/deleteFamily", joson, "1");
    }

    public override void OnCoveredAnimation()
    {
    }
    public override void OnResumeAnimation()
    {
    }
}
