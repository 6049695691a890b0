/*
 * Searches a knowledge list by keyword and shows the results in a cached list view with a
 * pull-to-refresh header and a pull-to-load footer. OnViewShown supplies the JsonData whose
 * type_code and tool_type go into every request. The search button, header pull and footer pull
 * all lead to RequestListData, sharing contentStr as the keyword and nextPageIndex as the page.
 * OnRequestSuccess either replaces or extends the list, and both the success and error paths
 * release the pull indicators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;
using UnityEngine.Networking;
public class SocialSearch:SelbenexHttpRequestView
{
  public Button mSearchBut;
  public Text mPlaceHolder;
  public InputField mSearchInput;
  SelbenexCachedListView mListView;
  GameObject ItemPrefab;
  SelbenexHttpRequest mRequest;
  JsonData mData;
  string contentStr;

  void Awake ()
  {
    mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
    mRequest.SetReciever(this);
    mListView = GetComponentInChildren<SelbenexCachedListView>();
    ItemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/Healthy/HealthyNormalListItem");
    mSearchBut.onClick.AddListener(mOnClickSearchBut);
  }

  void Start ()
  {
    mListView.AddHeader(SelbenexUtil.Instantiate("UIPrefabs/OnHeaderPullUpdate"), OnHeaderPullUpdate);
    mListView.AddFooter(SelbenexUtil.Instantiate("UIPrefabs/OnFooterPullUpdate"), OnFooterPullUpdate);
  }



  public override void OnViewShown (object data, object result)
  {
    if (data != null) {
      mData = (JsonData)data;
      mPlaceHolder.text = mData.optString("title");
    }
  }




  void mOnClickSearchBut ()
  {
    // The keyword is kept in contentStr so later pulls repeat the same search. Resetting
    // nextPageIndex to 1 makes the reply replace the list instead of appending to it.
    contentStr = mSearchInput.text;
    nextPageIndex = 1;
    RequestListData(1, contentStr);
    Debug.LogError(contentStr);  
  }

  /// <summary>
  /// 请求文章接口
  /// </summary>
  /// <returns>The list data.</returns>
  /// <param name="PageIndex">Page index.</param>
  void RequestListData (int PageIndex, string content)
  {
    // Each call asks for 20 items of page PageIndex; for example, the third footer pull after a
    // search asks for now_page 4. mData must already be set by OnViewShown, because optString is
    // called on it here.
    JsonData param = new JsonData();
    param ["type_code"] = mData.optString("type_code");
    param ["keyword"] = content;
    param ["now_page"] = PageIndex;  
    param ["page_size"] = 20;  
    param ["token"] = MireDex.userInfo.getToken();  
    param ["userid"] = MireDex.userInfo.getUid();  
    param ["tool_type"] = mData.optString("tool_type", string.Empty);  
    mRequest.RequestUrlByPost("/webservice/getKnowledgeList", param, "1");   
    Debug.LogError("   " + mData.optString("tool_type", string.Empty));
  }

  int nextPageIndex = 1;

  void OnHeaderPullUpdate ()
  {
    nextPageIndex = 1;
    RequestListData(1, contentStr);
  }

  void OnFooterPullUpdate ()
  {
    nextPageIndex++;
    RequestListData(nextPageIndex, contentStr);
  }

  public override void OnRequestSuccess (string url, JsonData data)
  {
    if (url.Equals("/webservice/getKnowledgeList"))
    {
      Debug.LogError("请求到的获取知识库list" + data.ToJson());
      JsonData listJson = data["list"];
      if (listJson == null || listJson.Count < 1)
      {
        // After the toast the code carries on, so an empty page-1 reply still resets the list to
        // empty.
        ViewManager.inst.ShowToast("没有相匹配的内容哦！");
      }
      var list = new List<object>();
      for (int i = 0; listJson != null && i < listJson.Count; i++)
      {
        list.Add(listJson[i]);
      }
      // The choice between replacing and appending depends on nextPageIndex, not on the reply, so
      // the counter must still match the page being answered.
      if (nextPageIndex == 1)
      {
        mListView.InitWith(list, ItemPrefab, false);
      } else
      {
        mListView.AddListDataAndUpdateView(list);
      }
      // Both indicators are released after every list reply, and the footer is also told whether
      // this page had any items.
      mListView.NotifyHeaderLoaded();
      mListView.NotifyFooterLoaded(list.Count > 0);
    }
  }

  public override void OnRequestError (string url, string status, string msg)
  {
    RalraRix.HandleError(status, msg);
    mListView.NotifyHeaderLoaded();
    mListView.NotifyFooterLoaded(false);
  }

  public override void OnRequestStart (string url)
  {

  }

  public override void OnRequestEnd (string url)
  {
  }
}
