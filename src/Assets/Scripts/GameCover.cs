/*
 * Shows a game cover while the app's main canvas is hidden. Pressing start loads the asset bundle
 * for the "GameCtrl" entry in GameresData, from cache or by download. It then instantiates the
 * named prefab, hands it the same data, unloads the bundle and destroys the cover. Pressing quit
 * destroys the cover and re-enables the canvas.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class GameCover : MonoBehaviour,ISelbenexHttpReciever {

	private SelbenexHttpRequest _request;

	public Button GameStartBtn;
	public Button GameEscBtn;

	public JsonData GameresData;

	void Start () {
		ApplicationManager.inst.GetComponent<Canvas>().enabled=false;
		GameStartBtn.onClick.AddListener(ClickGameStart);
		GameEscBtn.onClick.AddListener(ClickGameQuit);

		_request=gameObject.AddComponent<SelbenexHttpRequest>();
		_request.SetReciever(this);
	}
	void ClickGameStart(){
		StartCoroutine(LoadCanvas());
	}
	void ClickGameQuit(){
		Destroy(gameObject);
		ApplicationManager.inst.GetComponent<Canvas>().enabled=true;
	}

	IEnumerator LoadCanvas(){
		string coverUrl = "";
		int coverVersion=0;
		string objName="";
		// The first matching entry wins. If none matches, the URL stays empty and the version
		// stays 0.
		for (int i = 0; i < GameresData.Count; i++) {
			if(GameresData[i].optString("resource_name")=="GameCtrl"){
				coverUrl = GameresData[i].optString ("resource_url");
				coverVersion = int.Parse(GameresData[i].optString("version_number"));
				objName = GameresData[i].optString("version_name");
				break;
			}
		}
		// The version keys the cache: the same URL and version reuse the cached bundle, while a
		// new version number downloads it again.
		WWW www =WWW.LoadFromCacheOrDownload(coverUrl,coverVersion);
		yield return www;
		var ab = www.assetBundle;
		var gameCover = ab.LoadAsset<GameObject>(objName);
		var Canvas = Instantiate(gameCover);
		Canvas.GetComponent<GameCtrl> ().GameresData = GameresData;

		yield return new WaitForEndOfFrame();
		// Unload(false) releases the bundle but keeps the already instantiated canvas alive.
		ab.Unload (false);
		yield return new WaitForEndOfFrame();
		Destroy (this.gameObject);

	}

	//网络请求失败
	public void OnRequestError(string url, string status, string msg){
		ViewManager.inst.ShowDialog(msg,null,null,null);
	}
	//网络请求成功
	public void OnRequestSuccess(string url, JsonData data){
	}
	//开始请求
	public void OnRequestStart(string url){
	}
	//请求结束
	public void OnRequestEnd(string url){
	}
}
