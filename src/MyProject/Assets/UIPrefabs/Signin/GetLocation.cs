/*
 * Uploads the device's location and fills a scroll area with moving avatars of the nearby people
 * the server returns. Half a second after Start, a RequestPosition component is asked for
 * coordinates. Its callback, GetPosition, posts them to the server. A successful reply is stored,
 * the logged-in user is added to it, and one avatar is then spawned per second. The seconds
 * counter is shared by the spawn loop and the prefab setup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class GetLocation : SelbenexHttpRequestView,GetPosition {
	public Text mPositionText;
	public RectTransform mScrollContent;
	public WaypointCircuit mWayPoint;

	private SelbenexHttpRequest mRequest;
	private JsonData mListData;
	private int seconds=0;
	private System.Random rm;
	void Awake(){
		rm = new System.Random ();
		mRequest = gameObject.AddComponent<SelbenexHttpRequest> ();
		mRequest.SetReciever (this);
	}

	void Start () {
		StartCoroutine(RalraRix.DelayToInvokeDo(()=>{
			RequestPosition mRequestPoistion=gameObject.AddComponent<RequestPosition>();
			mRequestPoistion.setPositionReceiver(this);
			mRequestPoistion.RequestUrlGetPosition();
		},0.5f));
	}
	public void GetPosition(string x,string y,string province,string city,string area){
		mPositionText.text = city;
		JsonData data = new JsonData ();
		// Guests send an empty userid and token, so the upload still goes out without an account.
		if (MireDex.isLogin== 1) {
			data ["userid"] = MireDex.userInfo.getUid ();
			data ["token"] = MireDex.userInfo.getToken ();
		} else {
			data ["userid"] = string.Empty;
			data ["token"] = string.Empty;
		}
		data ["type"] = "1";
		data ["longitude"] = x;
		data ["latitude"] = y;
		data ["province"] = province;
		data ["city"] = city;
		data ["area"] = area;
		mRequest.RequestUrlByPost("/webservice/uploadLocation", data, "1");
	}
	#region 附近人的获取
	public override void OnRequestSuccess (string url, JsonData data)
	{
		if (url.Equals ("/webservice/uploadLocation")) {
			Debug.LogWarning ("请求到的附近人的数据是："+data.ToJson());
			mListData = data ["list"];
			// Forcing the array type lets Add and Count work on the list.
			mListData.SetJsonType (JsonType.Array);
			if (MireDex.isLogin == 1) {//如果是登录的状态，则把登录的数据加进去
				JsonData myData = new JsonData ();
				myData ["id"] = MireDex.userInfo.getUid ();
				myData ["imgurl"] = MireDex.userInfo.getImgurl ();
				myData ["sex"] = MireDex.userInfo.getSex ();
				myData ["nickname"] = MireDex.userInfo.getNickName ();
				mListData.Add (myData);
			}
			if (mListData != null) {
				StartCoroutine (CountDownForTwoMinute ());
			}
		}
	}
	public override void OnRequestError (string url, string status, string msg)
	{
		RalraRix.HandleError (status,msg);
	}
	public override void OnRequestStart (string url)
	{
	}
	public override void OnRequestEnd (string url)
	{
	}

	IEnumerator CountDownForTwoMinute(){
		// seconds counts the spawned entries. With 3 entries, spawning happens at 0, 1 and 2 s and
		// then stops, and a later restart spawns nothing new.
		while (seconds < mListData.Count) {
			seconds++;
			StartCoroutine (mInitPerfab ());
			yield return new WaitForSeconds (1);
		}
	}
	/// <summary>
	/// Coroutines stop when the object is disabled, so enabling it again restarts spawning from the
	/// current seconds value.
	/// </summary>
	void OnEnable(){
		if (mListData != null) {
			StartCoroutine (CountDownForTwoMinute ());
		}
	}
	#endregion
	/// <summary>
	/// This coroutine runs up to its first yield at once, so it reads seconds right after the
	/// increment. That makes seconds-1 the index of the current entry.
	/// </summary>
	IEnumerator mInitPerfab(){
		GameObject nearPerfab = SelbenexUtil.Instantiate ("UIPrefabs/Main/NearPeople");
		Follow scripts  = nearPerfab.GetComponent<Follow> ();
		scripts.dis = rm.Next (0, 8000);
		scripts.speed = rm.Next (10, 30);
		scripts.circuit = mWayPoint;
		scripts.mData = mListData [seconds-1];
		SelbenexUtil.AttachToParent (mScrollContent,nearPerfab);
		StartCoroutine (ClearColorToWhiteColor (scripts.nearImage,scripts.roundImage));
		yield return new WaitForFixedUpdate ();
	}
	/// <summary>
	/// Fades near from clear to white in 20 steps of 0.05, one step every 0.05 s, about one second
	/// in all. child turns white only on the last step, when i passes 0.99.
	/// </summary>
	IEnumerator ClearColorToWhiteColor(Image near,Image child){
		float i = 0;
		while (i < 1) {
			i += 0.05f;
			near.color = Color.Lerp (Color.clear, Color.white, i);
			if(i>0.99){
				child.color = Color.white;
			}
			yield return new WaitForSeconds (0.05f);
		}
	}
}
