/*
 * Shows the user's insurance as three horizontal gallery pages. The first page gets the JSON
 * passed to the view, and the other two get placeholder dictionaries, each paired with its own
 * prefab. Title buttons scroll to their page. Scrolling slides a title background bar and
 * highlights the title for the current third of the range. The request component only routes
 * errors to RalraRix.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

public class Mysurance : SelbenexView, ISelbenexHttpReciever  {
	public Button CloseBtn;
	private SelbenexHttpRequest _request;
	private JsonData mData;
	public RawImage Banner;
	public SelbenexGalleryHorizontal gallery;
	public Image titleBG;//标题背景条
	public Button InsurInfoBtn;//被保险人信息
	public Button ClaimsBtn;//理赔服务
	public Button LipeiBtn;//理赔进度
	public Color Highlight;//高亮
	public Color Darklight;//不亮
	private SelbenexImageDownloader mDownloader;

	void Start () {
		_request = gameObject.AddComponent<SelbenexHttpRequest>();
		_request.SetReciever(this);
		//图片下载
		mDownloader = Banner.gameObject.AddComponent<SelbenexImageDownloader>();
		mDownloader.Download ("insuranceBanner.jpg", 2);
		//标题条点击事件监听
		InsurInfoBtn.onClick.AddListener (ClickItem0);
		ClaimsBtn.onClick.AddListener (ClickItem1);
		LipeiBtn.onClick.AddListener (ClickItem2);
		//关闭按钮
		CloseBtn.onClick.AddListener (CloseMe);
	}
	
	//当弹出这个界面时候的回调函数
	public override void OnViewShown (object data, object result)
	{
		//获取回传的json数据
		if (null != data) {
			mData = (JsonData)data;
			// Runs only when data was passed, since the first page needs mData.
			Init ();
		}
	}

	private void Init () {
		//底层滚动组件的结构
		GameObject perfab = SelbenexUtil.GetPrefab ("UIPrefabs/Insurance/MySuranceItem0");
		GameObject perfab1 = SelbenexUtil.GetPrefab ("UIPrefabs/Insurance/MySuranceItem1");
		GameObject perfab2 = SelbenexUtil.GetPrefab ("UIPrefabs/Insurance/MySuranceItem2");
		
		//先准备数据
		List<object>	AllData = new List<object>();
		List<GameObject> prefabList = new List<GameObject> ();
		// Index i pairs data item i with prefab i; the gallery relies on both lists having the
		// same order and length.
		for(int i=0;i<3;i++)
		{

			Dictionary<int, string> data=new Dictionary<int, string>();

			if(i==0)
			{
				AllData.Add(mData);
			}
			else
			{
				
				// The key is the page index and the value is empty; pages 1 and 2 carry no real
				// data.
				data.Add(i,string.Empty);
				AllData.Add(data);
			}
			
			if(i==0)
			{
				prefabList.Add (perfab);
			}
			else if (i==1)
			{
				prefabList.Add (perfab1);
			}
			else if (i==2)
			{
				prefabList.Add (perfab2);
			}
		}
		gallery.InitAllViewWith(AllData, prefabList);
		// Scroll changes drive galleryScrolling, which keeps the title bar in step with the page.
		gallery.scrollRect.onValueChanged.AddListener (galleryScrolling);
	}

	void CloseMe () {
		ViewManager.inst.HideWindow (gameObject);
	}
	//个人信息
	void ClickItem0 () {
		// Index 0 is the insured-person page built first in Init.
		gallery.ScrollTo (0, 20);
	}
	//理赔请求
	void ClickItem1 () {
		gallery.ScrollTo (1, 20);
	}
	//理赔进度
	void ClickItem2 () {
		gallery.ScrollTo (2, 20);
	}
	//请求失败的回调函数
	public void OnRequestError(string url, string status, string msg)
	{
		RalraRix.HandleError (status, msg);
	}
	//请求成功的回调函数
	public void OnRequestSuccess(string url, JsonData data)
	{
	}
	//正在请求的回调函数
	public void OnRequestStart(string url)
	{
	}
	//请求结束的回调
	public void OnRequestEnd(string url)
	{
	}

	void galleryScrolling (Vector2 v) {
		if (v.x >= 0f && v.x <= 1f) {
			Vector3 v3 = titleBG.transform.localPosition;
			// Maps scroll 0..1 onto -225..225, so 0.5 centres the bar at 0 and 1 puts it at 225.
			v3.x = 450 * v.x - 225 ;
			titleBG.transform.localPosition = v3;
		}
		// Splits the range into thirds: 0.34 still counts as the first title and 0.66 as the
		// third. Values outside 0..1 leave position and colours unchanged.
		if (v.x >= 0f && v.x <= 0.34f) {
			InsurInfoBtn.GetComponent<Text>().color = Highlight;
			ClaimsBtn.GetComponent<Text>().color = Darklight;
			LipeiBtn.GetComponent<Text>().color = Darklight;
		} else if (v.x > 0.34f && v.x < 0.66f) {
			InsurInfoBtn.GetComponent<Text>().color = Darklight;
			ClaimsBtn.GetComponent<Text>().color = Highlight;
			LipeiBtn.GetComponent<Text>().color = Darklight;
		} else if (v.x >= 0.66f && v.x <= 1f) {
			InsurInfoBtn.GetComponent<Text>().color = Darklight;
			ClaimsBtn.GetComponent<Text>().color = Darklight;
			LipeiBtn.GetComponent<Text>().color = Highlight;
		}
	}
}
