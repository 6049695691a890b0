/*
 * Shop window with two gallery pages, PresentItem1 on the left and PresentItem2 on the right, plus
 * a title bar that slides and recolors to match the current page. Start loads the title image,
 * shows the user's crystal and general money balances, builds the gallery and scrolls to page
 * mScrollTo. Balances refresh on the "UpdateVirtualShopUI" message, which is subscribed in Awake
 * and removed in OnDestroy. PresentCell reads the static BuyFor to decide whether a selected baby
 * is required.
 */
using System.Collections.Generic;
using UnityEngine;
using Selbenex;
using UnityEngine.UI;
using DG.Tweening;

public class VirtualShop : SelbenexView {

	public Button CloseBtn;//关闭按钮
	public Button LeftBtn;//左滑页面按钮
	public Button RightBtn;//右滑页面按钮
	public RawImage TitleRaw;//标题图片
	/// <summary>
	/// 数值桃心.
	/// </summary>
	public Text PeachValue;
	/// <summary>
	/// 数值晶钻.
	/// </summary>
	public Text CrystalValue;

	public Image TitleBg;//标题背景
	public Image PeachLogo;//桃心图标
	public Text PeachText;
	public Image CrystalLogo;//晶钻图标
	public Text CrystalText;
	public SelbenexGalleryHorizontal Gallery;
	/// <summary>
	/// Page index to open on Start: 0 selects the left state, and any other value selects the right
	/// state.
	/// </summary>
	public static int mScrollTo;


	SelbenexImageDownloader mTitleRawDown;
	Color32 lanse = new Color32(145,222,255,255);//亲密度任务项图标的颜色值
	Color32 fense = new Color32(255,186,207,255);//游戏币任务项图标的颜色值
	Color32 huise = new Color32(178,190,196,255);//灰度
	string status;

	void Awake()
	{
		Messenger.AddListener ("UpdateVirtualShopUI", UpdateUI);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener ("UpdateVirtualShopUI", UpdateUI);
	}
	void UpdateUI()
	{
		CrystalValue.text = MireDex.userInfo.getCrystal_money().ToString();
		PeachValue.text = MireDex.userInfo.getGeneral_money().ToString();

	}
	void Start () {
		mTitleRawDown = TitleRaw.gameObject.AddComponent<SelbenexImageDownloader> ();
		System.Random ran = new System.Random ();
		// Next(0, 100) yields 0 to 99, so the URL ends in, for example, "?random42" and varies
		// between openings.
		int randKey = ran.Next (0, 100);
		string url = "default_present.jpg?random" + randKey;
		mTitleRawDown.Download (url, 0);
		CrystalValue.text = MireDex.userInfo.getCrystal_money().ToString();
		PeachValue.text = MireDex.userInfo.getGeneral_money().ToString();
		CloseBtn.onClick.AddListener (CloseMe);
		LeftBtn.onClick.AddListener (OnClickLeft);
		RightBtn.onClick.AddListener (OnClickRight);

		GameObject itemPrefab = SelbenexUtil.GetPrefab ("UIPrefabs/VirtualShop/PresentItem1");
		GameObject itemPrefab2 = SelbenexUtil.GetPrefab ("UIPrefabs/VirtualShop/PresentItem2");
		List<System.Object> mDatas = new List<System.Object>();
		List<GameObject> mPrefabs = new List<GameObject> ();
		// One data entry and one prefab per page, in matching order: index 0 gets PresentItem1 and
		// index 1 gets PresentItem2.
		for (int i = 0; i < 2; i++)
		{
			Dictionary<int, string> dic = new Dictionary<int, string>();
			dic.Add(i, string.Empty);
			mDatas.Add(dic);
			if (i == 0) {
				mPrefabs.Add (itemPrefab);
			} else if (i == 1) {
				mPrefabs.Add (itemPrefab2);
			}
		}
		Gallery.InitWith (mDatas, mPrefabs);
		Gallery.scrollRect.onValueChanged.AddListener (galleryScrolling);
		Gallery.ScrollTo (mScrollTo,20f);
		if (mScrollTo == 0) {
			status = "Left";
		} else {
			status = "Right";
		}
	}
	public static string BuyFor = "Me";
	private void OnClickLeft(){
		// status prevents the slide from running again when the shop is already on that page.
		if (status == "Left") {
			return;
		}
		leftStatus ();
		Gallery.ScrollTo (0, 20f);
		// Slides TitleBg from x 184 to x -182; OnClickRight runs the reverse.
		SelbenexTweener.BeginPosTween (TitleBg.gameObject, new Vector3 (184, 0, 0), new Vector3 (-182, 0, 0), null, 0.1f);
	}
	private void OnClickRight(){
		if (status == "Right") {
			return;
		}
		rightStatus ();
		Gallery.ScrollTo (1, 20f);
		SelbenexTweener.BeginPosTween (TitleBg.gameObject, new Vector3 (-182, 0, 0), new Vector3 (184, 0, 0), null, 0.1f);
	}
	/// <summary>
	/// 滑动到亲密度（左边）页.
	/// </summary>
	private void leftStatus(){
		status = "Left";
		TitleBg.color = lanse;
		PeachLogo.color = Color.white;
		PeachText.color = Color.white;
		CrystalLogo.color = huise;
		CrystalText.color = huise;
	}
	private void rightStatus(){
		status = "Right";
		TitleBg.color = fense;
		PeachLogo.color = huise;
		PeachText.color = huise;
		CrystalLogo.color = Color.white;
		CrystalText.color = Color.white;
	}
	private void CloseMe(){
		ViewManager.inst.HideWindow (gameObject,null,Transition.PushOutToRight,SelbenexTweenCurves.TweenMethod.Linear,true,true);
	}
	private void galleryScrolling(Vector2 v){
		if (v.x >= 0 && v.x <= 1) {
			Vector3 pos = TitleBg.transform.localPosition;
			// Maps horizontal scroll 0..1 linearly onto x -182..184: v.x 0 gives -182, 0.5 gives
			// 1, and 1 gives 184.
			pos.x = 366 * v.x - 182;
			TitleBg.transform.localPosition = pos;
		}
		// Values outside 0..1 from overscroll still set the state: below 0.5 is left, and anything
		// else is right.
		if (v.x < 0.5f) {
			leftStatus ();
		}
		if (v.x >= 0.5f) {
			rightStatus ();
		}
	}
}
