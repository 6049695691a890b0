/*
 * Posts a request for a game's resource list and makes sure every listed asset bundle is in
 * Unity's versioned cache before it instantiates the game's cover prefab. Either button runs
 * ClickGame, which checks login and calls RequestGameRes; the reply reaches OnRequestSuccess and
 * then InitDownload. InitDownload either starts the download coroutine, which shows a progress
 * slider, or loads the cover at once. GameresData is set by InitDownload, read by both coroutines
 * and handed to the new cover.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using UnityEngine.UI;
using Selbenex;

public class GameDownloadItem: MonoBehaviour,ISelbenexHttpReciever
{
	/// <summary>
	/// Holds the "list" array from the reply; each entry is read for resource_url, version_number,
	/// resource_name and version_name.
	/// </summary>
	private JsonData GameresData;
	public Button BtnIcon;
	public Button BtnEnter;
	public Text TitleText;
	public Slider DownloadSlider;
	private SelbenexHttpRequest _request;
	private bool bIsDownloaded;
	void Awake ()
	{
		// Awake runs before Start, so the request component exists before the buttons are wired;
		// SetReciever routes its callbacks to this object.
		_request = gameObject.AddComponent<SelbenexHttpRequest>();
		_request.SetReciever(this);
	}

	void Start(){
		BtnIcon.onClick.AddListener (ClickGame);
		BtnEnter.onClick.AddListener (ClickGame);
	}
	public void InitDownload(JsonData data){
		Debug.LogWarning ("游戏数据："+data.ToJson());
		GameresData = data ["list"];
		// The loop stops at the first entry whose URL and version are not cached; the download
		// coroutine then checks every entry again and loads the cover itself.
		for (int a = 0; a < GameresData.Count; a++) {			
			bool isCached = Caching.IsVersionCached (GameresData [a].optString ("resource_url"), int.Parse (GameresData [a].optString ("version_number")));
			if (!isCached) {
				StartCoroutine(DownloadGameResCo());
				return;
			}
		}
			StartCoroutine(LoadCover());		
	}
	void ClickGame ()
	{
		if (RalraRix.JudgeLogin (false)) {
			RequestGameRes();
		}
	}
	private IEnumerator LoadCover(){
		string coverUrl = string.Empty;
		int coverVersion = 0;
		string objName=string.Empty;
		for (int a = 0; a < GameresData.Count; a++) {
			// Takes the first entry named Cover; its version_name is the asset name loaded from
			// the bundle.
			if(GameresData[a].optString("resource_name")=="Cover"){
				coverUrl = GameresData[a].optString("resource_url");
				coverVersion = int.Parse(GameresData[a].optString("version_number"));
				objName=GameresData[a].optString("version_name");
				break;
			}
		}
		var www = WWW.LoadFromCacheOrDownload(coverUrl, coverVersion);                        
		yield return www;
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log("本地加载出错：  "+www.error);
			yield break;
		}
		AssetBundle ab=www.assetBundle;
		if (ab == null) {
			yield break;
		}
		GameObject gameCover= ab.LoadAsset<GameObject>(objName);
		GameObject Cover =GameObject.Instantiate(gameCover);
		Cover.GetComponent<GameCover>().GameresData=GameresData;
		yield return new WaitForEndOfFrame();
		// Passing false frees the bundle but keeps the assets already loaded from it, which the
		// new cover uses.
		ab.Unload (false);		
	}
	private IEnumerator DownloadGameResCo(){
		BtnIcon.interactable = false;
		BtnEnter.gameObject.SetActive (false);
		DownloadSlider.gameObject.SetActive (true);
		yield return new WaitForEndOfFrame ();
		for (int a = 0; a < GameresData.Count; a++) {			
				string url = GameresData [a].optString ("resource_url");
				int version = int.Parse (GameresData [a].optString ("version_number"));
				bool isCached = Caching.IsVersionCached (url, version);
				if (!isCached) {
					// For example, with 3 entries where only the second is missing, the title
					// reads "(2/3)".
					TitleText.text="下载中("+(a+1).ToString()+"/"+GameresData.Count.ToString()+")，请稍候";
					var www = WWW.LoadFromCacheOrDownload (url, version);
					while (!www.isDone) {
						Debug.Log ("下载的进度：" + www.progress);
						DownloadSlider.value = www.progress;
						yield return new WaitForEndOfFrame ();
					}			
					// A failed download only shows a toast; the loop goes on and the cover is
					// still loaded afterwards.
					if (!string.IsNullOrEmpty(www.error)) {
						ViewManager.inst.ShowToast ("下载出错啦！");
						Debug.LogError (www.error);
					}
				} 
			}
		yield return new WaitForEndOfFrame ();
		Resources.UnloadUnusedAssets ();
		yield return new WaitForEndOfFrame ();
		BtnIcon.interactable = true;
		BtnEnter.gameObject.SetActive (true);
		DownloadSlider.gameObject.SetActive (false);
		TitleText.text="游戏";		
		StartCoroutine(LoadCover());   			  	
	}

	void RequestGameRes ()
	{
		JsonData data = new JsonData ();
		data ["userid"] = MireDex.userInfo.getUid ();
		data ["token"] = MireDex.userInfo.getToken ();
		data ["game_code"] = "GAME01";
		data ["type"] = "android";
		// The reply comes back through OnRequestSuccess, which matches this same path.
		_request.RequestUrlByPost ("/webservice/getGameResourceInfo", data, "1");

	}
	#region ISelbenexHttpReciever implementation

	public void OnRequestError (string url, string status, string msg)
	{
		RalraRix.HandleError (status, msg);
	}

	public void OnRequestSuccess (string url, JsonData data)
	{
		// Only replies for the game-resource path are handled; other URLs are ignored.
		if (url.Equals ("/webservice/getGameResourceInfo")) {
			InitDownload(data);
		}
	}

	public void OnRequestStart (string url)
	{
		// The loading overlay shown here is hidden again in OnRequestEnd.
		ViewManager.inst.ShowLoading ();
	}

	public void OnRequestEnd (string url)
	{
		ViewManager.inst.HideLoading ();
	}
	#endregion
}
