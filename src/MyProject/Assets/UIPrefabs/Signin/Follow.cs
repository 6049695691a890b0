/*
 * Moves one nearby-person avatar along a waypoint route and opens a detail window when it is
 * clicked. Awake adds the image downloader so that Start can fetch the avatar from the imgurl in
 * mData. The creator must set circuit and mData before Start runs.
 */
using UnityEngine;
using Selbenex;
using UnityEngine.UI;
using LitJson;

public class Follow : SelbenexMonobehaviour {
	public RawImage mHeaderImage;
	public Button mSeaButton;
	public Image nearImage, roundImage;
	[HideInInspector]
	public WaypointCircuit circuit;
	[HideInInspector]
	public float speed=30;
	[HideInInspector]
	public float dis=0;
	[HideInInspector]
	public JsonData mData;
	/// <summary>
	/// This field is static, so every avatar shares it, and Update moves an avatar only while it is
	/// 0.
	/// </summary>
	[HideInInspector]
	public static int isMoving=0;
	//附近人头像
	private SelbenexImageDownloader mHeaderdownloader;

	private float x,y;
	void Awake(){
		mHeaderdownloader=mHeaderImage.gameObject.AddComponent<SelbenexImageDownloader>();
	}

	void Start () {
		mSeaButton.onClick.AddListener (OnClickButton);
		if (!string.IsNullOrEmpty (mData.optString ("imgurl"))) {
			mHeaderdownloader.Download (mData.optString ("imgurl"),0);
		}
	}

	void OnClickButton(){
		isMoving=0;
		ViewManager.inst.ShowMaskWindow (SelbenexUtil.Instantiate ("UIPrefabs/Main/LookPeople"),mData,Transition.FadeIn,null,false);
	}
	void Update(){
		if(isMoving==0){
			// dis grows by speed units per second, so at speed 20 and 0.05 s per frame it adds 1
			// each frame.
			dis += Time.deltaTime * speed;
			transform.localPosition = circuit.GetRoutePoint(dis).position;
		}
	}
}
