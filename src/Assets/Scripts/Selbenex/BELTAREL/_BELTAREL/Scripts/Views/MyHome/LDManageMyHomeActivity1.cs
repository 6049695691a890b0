using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Selbenex;

public class LDManageMyHomeActivity1 : SelbenexView, ISelbenexHttpReciever
{
    public Button btn_home_manager;
    public Button btn_back;

    public HorizontalLayoutGroup layout;
    public SelbenexCachedTableView mListView;
    private GameObject itemPrefab;
    private GameObject buttomPrefab;

    private SelbenexHttpRequest request;

    private JsonData mData;
    private List<GameObject> goList;

    private JsonData mSelectHomeData;

    [HideInInspector]
    public bool isCreate = false;

    private List<object> textData = new List<object>();

    private List<GameObject> prefabList = new List<GameObject>();
	
	void Awake()
	{
        SelbenexNativeManager.inst.RegisterOperationCallback(SelbenexNativeManager.inst.mGetFamilyUnReadMsgNumberId, RequestFamilyUnReadNumberFromMobile);
        Messenger.AddListener<JsonData>("BC_CHANGE_HOME", mChangeHome);
	}

    void OnDestroy()
    {
        Messenger.RemoveListener<JsonData>("BC_CHANGE_HOME", mChangeHome);
        SelbenexNativeManager.inst.UnregisterOperationCallback(SelbenexNativeManager.inst.mGetFamilyUnReadMsgNumberId, RequestFamilyUnReadNumberFromMobile);
    }
	void Start()
	{
		goList = new List<GameObject>();
 		itemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/MyHome/MemberOfFamilyCell");
        buttomPrefab = SelbenexUtil.GetPrefab("UIPrefabs/MyHome/MyHomeButtomCell");

        request = gameObject.AddComponent<SelbenexHttpRequest>();
        request.SetReciever(this);

        btn_back.onClick.AddListener(mClickBackEvent);
        btn_home_manager.onClick.AddListener(mClicHomeImgEvent);

        RequestFamilyRole();
	}

    public override void OnViewShown(object data, object result)
    {
        RequestListData();
    }
    private void mClickBackEvent()
    {
        ViewManager.inst.HideWindow(this.gameObject, null, Transition.PushOutToBottom);
    }
    private void mClicHomeImgEvent()
    {
        if (null == mSelectHomeData)
        {
            return;
        }
        GameObject mObject = SelbenexUtil.Instantiate("UIPrefabs/MyHome/MangerHomeInfoActivity");
        ViewManager.inst.ShowWindow(mObject, mSelectHomeData, Transition.PushInFromBottom);
    }

    private void RequestListData()
    {
        isCreate = false;
        JsonData joson = new JsonData();
        joson["userid"] = MireDex.userInfo.getUid();
        joson["token"] = MireDex.userInfo.getToken();
        request.RequestUrlByPost("/webservice/getFamilyListByMemberId", joson, "1");
    }

    private void RequestAllFamilyList()
    {
        if (1 == MireDex.isLogin)
        {
            JsonData joson = new JsonData();
            joson["userid"] = MireDex.userInfo.getUid();
            joson["token"] = MireDex.userInfo.getToken();
            request.RequestUrlByPost("/webservice/getAllFamilyMemberList", joson, "1");
        }
    }

    private void mChangeHome(JsonData id)
    {
        mSelectHomeData = id;
        RequestMyHomeMemberList();
    }

    private void RequestMyHomeMemberList()
    {
        JsonData joson = new JsonData();
        joson["userid"] = MireDex.userInfo.getUid();
        joson["token"] = MireDex.userInfo.getToken();
        joson["family_id"] = mSelectHomeData.optString("id");
        request.RequestUrlByPost("/webservice/getFamilyMemberList", joson, "1");
    }

    private void RequestFamilyUnReadNumberFromMobile(string result, string resultData)
    {
        Debug.LogError("RequestFamilyUnReadNumberFromMobile-------->" + resultData);
        JsonData mData = JsonMapper.ToObject(resultData);
        JsonData mListData = mData["List"];
        Messenger.Broadcast<JsonData>("FamilyUnReadNumberFromMobile", mListData);
        for (int i = 0; i < mListData.Count; i++)
        {
            JsonData mData1 = mListData[i];
            SelbenexUtil.Log("mListData=====" + mData1.ToJson());
            if (mData1.optString("family_id").Equals(mSelectHomeData.optString("id")))
            {
                SelbenexUtil.Log("mListData111=====" + mData1.ToJson());
                Messenger.Broadcast<JsonData>(mData1.optString("family_id"), mData1);
            }
        }
    }
    private void RequestFamilyRole()
    {
        JsonData joson = new JsonData();
        joson["userid"] = MireDex.userInfo.getUid();
        joson["token"] = MireDex.userInfo.getToken();
        joson["code"] = "FAMILY_ROLE";
        request.RequestUrlByPost("/webservice/getDictionary", joson, "1");
    }
    #region ISelbenexHttpReciever implementation
    public void OnRequestError(string url, string status, string msg)
    {
        SelbenexUtil.Log(status + "=== status=url ==" + url);
        RalraRix.HandleError(status, msg);
    }
    public void OnRequestSuccess(string url, JsonData data)
    {
        if ("/webservice/getFamilyListByMemberId".Equals(url))
        {
            Debug.Log("家庭列表数据为~~~~~" + data.ToJson());
            HandlerJsonHomeList(data["list"]);
            RequestAllFamilyList();
        }
        else if ("/webservice/getFamilyMemberList".Equals(url))
        {
            SelbenexUtil.Log("获取家庭成员信息成功" + data.ToJson());
            HandlerJsonMemberofHome(data);
        }
        else if ("/webservice/deleteFamily".Equals(url))
        {
            RequestListData();
        }
        else if (url.Equals("/webservice/getAllFamilyMemberList"))
        {
            Debug.Log("GET_ALL_FAMILY_LIST  " + data.ToJson());
            try
            {
                SelbenexNativeManager.inst.GetFamilyUnReadMsgNumber(data.ToJson());
            }
            catch
            {
            }
        }
        else if ("/webservice/getDictionary".Equals(url))
        {
            JsonData select_data = data["list"];
            for (int i = 0; i < select_data.Count; i++)
            {
                MireDex.mFamilyRoleData.Add(select_data[i]);
            }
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
    private void HandlerJsonMemberofHome(JsonData data)
    {
        SelbenexUtil.Log("获取家庭成员信息是 ===== " + data.ToJson());
        JsonData temp = data["list"];

        textData.Clear();
        prefabList.Clear();
        String myRoleName = String.Empty;
        for (int i = 0; i < temp.Count; i++)
        {
            JsonData dataItem = temp[i];
            if (dataItem.optString("id").Equals(MireDex.userInfo.getUid()))
            {
                myRoleName = dataItem.optString("role_name");
            }
        }
        for (int i = 0; i < temp.Count; i++)
        {
            JsonData mData = temp[i];
            mData["family_id"] = mSelectHomeData.optString("id");
            mData["myRoleName"] = myRoleName;
            textData.Add(mData);
            prefabList.Add(itemPrefab);
        }
        if (MireDex.userInfo.getUid().Equals(mSelectHomeData.optString("create_id")))
        {
            textData.Add(mSelectHomeData);
            prefabList.Add(buttomPrefab);
            MireDex.familyId = mSelectHomeData.optString("id");
        }
        mListView.InitTableViewWith(textData, prefabList);
        RequestAllFamilyList();
    }
    private void HandlerJsonHomeList(JsonData data)
    {
        if (goList.Count > 0)
        {
            for (int i = 0, iMax = goList.Count; i < iMax; i++)
            {
                UnityEngine.Object.Destroy(goList[0]);
                goList.RemoveAt(0);
            }
        }
        for (int i = 0; i < data.Count; i++)
        {
            GameObject obj = SelbenexUtil.Instantiate("UIPrefabs/MyHome/FamilyLayoutCell");
            if (null == mSelectHomeData)
            {
                if (MireDex.userInfo.getUid().Equals(data[i].optString("create_id")))
                {
                    mSelectHomeData = data[i];
                    obj.GetComponent<FamilyLayoutCell>().setDataShow(data[i], true);
                }
                else
                {
                    obj.GetComponent<FamilyLayoutCell>().setDataShow(data[i], false);
                }
            }
            else
            {
                if (mSelectHomeData.optString("id").Equals(data[i].optString("id")))
                {
                    obj.GetComponent<FamilyLayoutCell>().setDataShow(data[i], true);
                }
                else
                {
                    obj.GetComponent<FamilyLayoutCell>().setDataShow(data[i], false);
                }
            }
            obj.transform.parent = this.layout.transform;
            layout.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (float)(data.Count * 160));
            obj.transform.localScale = Vector3.one;
            goList.Add(obj);
        }
        RequestMyHomeMemberList();
    }
    private void HandlerJson(JsonData data)
    {
        this.mData = data;
        textData.Clear();
        prefabList.Clear();
        for (int i = 0; i < mData.Count; i++)
        {
            textData.Add(mData[i]);
            prefabList.Add(itemPrefab);
            if (MireDex.userInfo.getUid().Equals(mData[i].optString("create_id"))) {
                isCreate = true;
            }
        }
        mListView.InitTableViewWith(textData, prefabList);
    }
}
