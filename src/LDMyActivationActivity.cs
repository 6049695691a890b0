/*
 * Shows the signed-in user's activation codes in a cached list view. Start wires the pay button,
 * loads the cell prefab and creates the HTTP request component, which calls back into this view.
 * Each time the view is shown it posts the uid and token; a success reply for the code list fills
 * the list view, and any error goes to RalraRix.HandleError. A loading indicator is shown while
 * each request is running.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using Selbenex;
using System.Collections.Generic;
public class LDMyActivationActivity :SelbenexView, ISelbenexHttpReciever
{
	public Button btn_pay;
	/// <summary>
	/// Added to this object in Start; replies arrive through the ISelbenexHttpReciever methods
	/// below.
	/// </summary>
	private SelbenexHttpRequest request;

    public SelbenexCachedListView listview;
    private GameObject ItemPrefab;

    private string ClipboardManagerId;

	// Use this for initialization
	void Start () {
		btn_pay.onClick.AddListener (mCLickActivationEvent);
		// Loaded once and reused for every row the list view creates.
		ItemPrefab=SelbenexUtil.GetPrefab ("UIPrefabs/Main/ActivateCodeCell");
        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);
    }


    public override void OnViewShown(object data, object result)
    {
        InitData();

    }
    /// 获取激活码列表
    private void InitData()
    {
        JsonData dic = new JsonData();
        dic["userid"] = MireDex.userInfo.getUid();
        dic["token"] = MireDex.userInfo.getToken();
        request.RequestUrlByPost("/webservice/getActivateCodeByMemberId", dic, "1");

    }
    /// 购买须知
	private void mCLickActivationEvent()
	{
        JsonData dic = new JsonData();
        dic["title"] = "购买须知";
        dic["url"] = "http://app.example//webservice/viewHelp?code=K103";
        dic["typeCode"] = "K103";

        // The pay button opens a help window, not a payment flow; the title, url and typeCode
        // above are passed to it as its data.
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Repository/KnowledgeDetail"), dic, Transition.PushInFromBottom, null, true);
    }

    private void HandlerActivateList(JsonData data)
    {
        JsonData knowledgeList = data["list"];
        List<object> itemDataList = new List<object>();

        // Copies each JsonData element into a List<object> for InitWith; an empty "list" leaves
        // the view with no rows.
        for (int index = 0; index < knowledgeList.Count; index++)
        {
            itemDataList.Add(knowledgeList[index]);
        }

        listview.InitWith(itemDataList, ItemPrefab, false);
    }

    public void OnRequestError(string url, string status, string msg)
    {
        SelbenexUtil.Log("错误==================" + msg);
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        // Only the activation-code reply is handled here; replies for any other URL are ignored.
        if ("/webservice/getActivateCodeByMemberId".Equals(url))
        {
            SelbenexUtil.Log("获取激活码链表成功" + data.ToJson());
            HandlerActivateList(data);
        }
    }
	/// 提示Loading
    public void OnRequestStart(string url)
    {
        ViewManager.inst.ShowLoading();
    }
	/// 关闭Loading
    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }


}
