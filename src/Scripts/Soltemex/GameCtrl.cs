/*
 * Runs one round of a room-based prop game on a UI canvas. Start wires the buttons and Messenger
 * events, then LoadProps downloads the props asset bundle and calls InitGame. InitGame resets the
 * step counter, draws a random HiddenRoomName and a second, different room, collects their dynamic
 * props, and switches to the first room. Rooms are loaded lazily by LoadRoomCo the first time
 * SwitchRoom names them. Prop clicks arrive as "clickProp" messages that either spend a step,
 * start the win sequence or show text. Quitting unloads the props bundle and destroys this object,
 * and OnDestroy re-enables the ApplicationManager canvas that Start hid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Selbenex;
using LitJson;
using UnityEngine.UI;

public class GameCtrl : MonoBehaviour,ISelbenexHttpReciever
{
	private const int MaxLifeSteps = 16;
	/// <summary>
	/// Must be set before Start runs. LoadProps and LoadRoomCo read it as an array of entries with
	/// resource_name, resource_url, version_number and version_name, and version_number must parse
	/// as an int.
	/// </summary>
	public JsonData GameresData;
	public AssetBundle PropsAB;
	[HideInInspector]
	public GameObject[] PropsMem;
	public MsgBox msgBox;
	public GameObject FingerEffectObj;
	public Canvas Cavs;
	/// <summary>
	/// Output buffer for the screen-to-local conversion in ShowClickEffect.
	/// </summary>
	private Vector2 EffectPos=Vector2.one;
	public RoomDmc[] All_DmcProps;
	public Button PauseBtn;
	public Text CurrentRoom;
	public Text LifeStepsText;
	public GameObject WinPanel;
	public GameObject FailPanel;
	public GameObject PausePanel;
	public Button EscBtn;
	public Button RestartBtn;
	public Button CancelBtn;
	public Button Win_QuitBtn;
	public Button Win_ContinueBtn;
	public Button Fail_QuitBtn;
	public Button Fail_RestartBtn;
	public Button RoomsBtnLeft;
	public Button RoomsBtnRight;
	public Button CloseMapBtn;
	public GameObject RoomSwitcher;
	public Transform RoomsContent;	
	[HideInInspector]
	public RoomItem NowRoom;
	/// <summary>
	/// Rooms lets SwitchRoom and ResetAllRooms reach every loaded room, and RoomFiles records room
	/// files already requested.
	/// </summary>
	private List<RoomItem> Rooms = new List<RoomItem> ();
	private List<string> RoomFiles=new List<string>();
	private int LifeSteps=16;
	private string RoomPPath="UIPrefabs/Game/";	
	/// <summary>
	/// Candidate names for HiddenRoomName and for the second room in SetDynamicProps. They are
	/// matched against RoomDmc.RoomName.
	/// </summary>
	private string[] RoomArray =new string[6]{"客厅","卧室","书房","婴儿房","厨房","次卧"};
	private string HiddenRoomName=string.Empty;
	[HideInInspector]
	public List<string> DmcProps=new List<string>();
	[HideInInspector]
	public List<string> DmcRooms = new List<string>();
	private SelbenexHttpRequest _request;

	void Start ()
	{
		ApplicationManager.inst.GetComponent<Canvas>().enabled = false;
		_request = gameObject.AddComponent<SelbenexHttpRequest>();
		_request.SetReciever(this);
		PauseBtn.onClick.AddListener(ClickPause);
		RoomsBtnLeft.onClick.AddListener(ClickRooms);
		RoomsBtnRight.onClick.AddListener(ClickRooms);
		CloseMapBtn.onClick.AddListener(ClickCloseMap);
		CancelBtn.onClick.AddListener(ClickCancel);
		EscBtn.onClick.AddListener(QuitGame);
		RestartBtn.onClick.AddListener(Restart);
		Win_QuitBtn.onClick.AddListener (QuitGame);
		Win_ContinueBtn.onClick.AddListener (Restart);
		Fail_QuitBtn.onClick.AddListener (QuitGame);
		Fail_RestartBtn.onClick.AddListener(Restart);
		// InitGame runs only at the end of LoadProps, so a round starts once the props bundle is
		// in PropsMem.
		StartCoroutine(LoadProps());
		Messenger.AddListener<string>("clickProp",ClickPropEvent);
		Messenger.AddListener<string,string>("SwitchRoom",SwitchRoom);
		Messenger.AddListener<Vector2>("ClickCapion", ShowClickEffect);
	}

	void OnDestroy(){
		Messenger.RemoveListener<string>("clickProp", ClickPropEvent);
		Messenger.RemoveListener<string,string>("SwitchRoom", SwitchRoom);
		Messenger.RemoveListener<Vector2>("ClickCapion", ShowClickEffect);
		ApplicationManager.inst.GetComponent<Canvas>().enabled = true;
	}

	public void QuitGame(){
		PropsAB.Unload (true);
		Resources.UnloadUnusedAssets();	
		Destroy(gameObject);
	}

	/// <summary>
	/// InitGame hides the win and fail panels. This method also closes the pause panel and hides
	/// the two win-panel children that ShowWinPanel turned on.
	/// </summary>
	public void Restart(){
		InitGame ();
		if (WinPanel.activeSelf) {
			WinPanel.SetActive (false);
		}
		if (FailPanel.activeSelf) {
			FailPanel.SetActive(false);
		}
		if(PausePanel.activeSelf){
			PausePanel.SetActive(false);
		}
		WinPanel.transform.GetChild(1).gameObject.SetActive(false);
		WinPanel.transform.GetChild(2).gameObject.SetActive(false);
	}
	public void UseStep(){
		// The fail panel opens when the count reaches exactly zero. Starting from MaxLifeSteps 16,
		// the sixteenth call opens it.
		LifeSteps--;
		LifeStepsText.text = LifeSteps.ToString ();
		if (LifeSteps == 0) {
			ShowFailPanel();
		}		
	}


	public void SaySomthing(string str){
		msgBox.ShowText (str);
	}

	private void ClickPause(){
		PausePanel.SetActive(true);
	}
	private void ClickRooms(){
		RoomSwitcher.SetActive (true);
	}
	private void ClickCloseMap(){
		RoomSwitcher.SetActive (false);
	}

	/// <summary>
	/// Does nothing if the named room is already current. The file is recorded before the coroutine
	/// finishes, so a second switch during the load starts no new download. A room still loading
	/// picks up CurrentRoom.text when it completes.
	/// </summary>
	public void SwitchRoom(string roomname,string roomfile){
		if (null == NowRoom || roomname != NowRoom.RoomName) {
			if (!RoomFiles.Contains(roomfile)) {
				RoomFiles.Add(roomfile);
				StartCoroutine (LoadRoomCo (roomname, roomfile));
			} 

			CurrentRoom.text = roomname;
			for (int a=0;a<Rooms.Count;a++){
				Rooms[a].ReceviveOrder(roomname);
			}
		}
	}
	private IEnumerator LoadProps(){
		string coverUrl = string.Empty;
		int coverVersion = 0;
		string objName=string.Empty;
		for (int a = 0; a < GameresData.Count; a++) {
			if(GameresData[a].optString("resource_name")=="道具"){
				coverUrl = GameresData[a].optString("resource_url");
				coverVersion = int.Parse(GameresData[a].optString("version_number"));
				objName=GameresData[a].optString("version_name");
				break;
			}
		}
		// LoadFromCacheOrDownload reuses a cached bundle whose version matches coverVersion
		// instead of downloading again.
		var www = WWW.LoadFromCacheOrDownload(coverUrl, coverVersion);                        
		yield return www;
		PropsAB=www.assetBundle;
		PropsMem=PropsAB.LoadAllAssets<GameObject>();
		InitGame ();
	}


	/// <summary>
	/// Finds the GameresData entry whose resource_name equals roomname and loads its bundle. It
	/// then instantiates the prefab named by version_name under RoomsContent as the first sibling,
	/// with zero size delta and position.
	/// </summary>
	private IEnumerator LoadRoomCo(string roomname,string roomfile){
		string coverUrl = string.Empty;
		int coverVersion = 0;
		string objName=string.Empty;
		for (int a = 0; a < GameresData.Count; a++) {
			if(GameresData[a].optString("resource_name")==roomname){
				coverUrl = GameresData[a].optString("resource_url");
				coverVersion = int.Parse(GameresData[a].optString("version_number"));
				objName=GameresData[a].optString("version_name");
				break;
			}
		}
		var www = WWW.LoadFromCacheOrDownload(coverUrl, coverVersion);                        
		yield return www;
		AssetBundle ab=www.assetBundle;
		GameObject tempmem= ab.LoadAsset<GameObject>(objName);
		yield return new WaitForEndOfFrame();
		GameObject temp =Instantiate(tempmem);
		var rt =temp.transform as RectTransform;
		rt.SetParent(RoomsContent);
		rt.localScale = Vector3.one;
		rt.sizeDelta=Vector2.zero;
		rt.anchoredPosition = Vector2.zero;
		rt.SetAsFirstSibling();
		var item = temp.GetComponent<RoomItem> ();
		item.gameCtrl = this;
		Rooms.Add(item);
		// Syncing visibility and props here lets a room that finishes loading mid-round join the
		// current setup.
		item.ReceviveOrder(CurrentRoom.text);

		if (HiddenRoomName!=null) {
			item.InitProps(HiddenRoomName);
		} else {
			Debug.LogError ("出错了！！！");
		}

		yield return new WaitForEndOfFrame();
		// Unload(false) frees the bundle but keeps the instantiated room.
		ab.Unload (false);
	}

	/// <summary>
	/// Invoked by name 0.75 seconds after ClickPropEvent starts the win animation.
	/// </summary>
	private void ShowWinPanel(){
		WinPanel.GetComponent<AudioSource> ().Play ();
		WinPanel.transform.GetChild(1).gameObject.SetActive(true);
		WinPanel.transform.GetChild(2).gameObject.SetActive(true);		
	}
	private void ShowFailPanel(){
		FailPanel.SetActive (true);
		FailPanel.GetComponent<AudioSource>().Play ();
	}
	public void ShowClickEffect(Vector2 pos){
		// Maps the screen point into this object's RectTransform space through the canvas camera,
		// and places the effect there.
		if (RectTransformUtility.ScreenPointToLocalPointInRectangle (transform as RectTransform, pos, Cavs.worldCamera, out EffectPos)) {
			GameObject temp = Instantiate (FingerEffectObj);
			temp.transform.SetParent (transform);
			temp.transform.localScale = Vector3.one;
			RectTransform ctemp = temp.transform as RectTransform;
			ctemp.anchoredPosition = EffectPos;
		} else {
			Debug.LogError ("出错了！！！！！！");
		}
	}
	private void ClickPropEvent(string str){
		// "UseStep" and "Win" are control strings; any other string is shown as text in msgBox.
		if (str == "UseStep") {
			UseStep ();
		} else if (str == "Win") {
			WinPanel.SetActive(true);
			WinPanel.transform.GetChild(0).GetComponent<Animation>().Play();
			Invoke("ShowWinPanel",0.75f);
		} else {
			SaySomthing (str);
		}


	}
	private void ClickCancel(){
		PausePanel.SetActive (false);
	}
	public void InitGame(){
		LifeSteps=MaxLifeSteps;
		LifeStepsText.text = LifeSteps.ToString ();
		if (WinPanel.activeSelf) {
			WinPanel.SetActive (false);
		}
		if (FailPanel.activeSelf) {
			FailPanel.SetActive(false);
		}
		// Drawn before SetDynamicProps, which needs it to pick a different room.
		HiddenRoomName=RoomArray[Random.Range(0,RoomArray.Length)];
		SetDynamicProps ();
		SwitchRoom ("客厅", "keting"); 
		// Resets rooms already loaded; rooms loaded later call InitProps themselves in LoadRoomCo.
		ResetAllRooms ();
	}

	private void SetDynamicProps(){
		// Redraws recursively until the pick differs from HiddenRoomName. With six names, each
		// draw repeats the hidden room with chance 1 in 6.
		string str = RoomArray [Random.Range (0, RoomArray.Length)];
		if (str == HiddenRoomName) {
			SetDynamicProps();
		} else {
			int addNum=0;
			DmcProps.Clear();
			DmcRooms.Clear();
			for (int a = 0; a < All_DmcProps.Length; a++) {
				if((All_DmcProps[a].RoomName==str)||(All_DmcProps[a].RoomName==HiddenRoomName)){
					addNum++;
					for(int b=0;b<All_DmcProps[a].DmcProps.Length;b++){
						DmcProps.Add(All_DmcProps[a].DmcProps[b]);
						DmcRooms.Add(All_DmcProps[a].RoomName);
					}
				}
				// Stops after two RoomDmc entries have matched either chosen room.
				if(addNum==2){
					break;
				}
			}
		}
	}
	private void ResetAllRooms(){
		for (int a = 0; a < Rooms.Count; a++) {
			Rooms[a].InitProps (HiddenRoomName);
		}
	}



//	网络


	public void OnRequestError (string url, string status, string msg)
	{
		// Only errors are handled; the success, start and end callbacks do nothing.
		ViewManager.inst.ShowDialog (msg);
	}

	public void OnRequestSuccess (string url, JsonData data)
	{

	}

	public void OnRequestStart (string url)
	{

	}

	public void OnRequestEnd (string url)
	{
	}
}
