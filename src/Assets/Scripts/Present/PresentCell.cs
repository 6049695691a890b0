/*
 * List row for the virtual shop that lays out up to three present entries from one JsonData array.
 * UpdateViewWithData stores the array, shows one slot per element, and fills each slot's name,
 * price, background and image. Each slot's button later opens a PresentAleart mask window with
 * that slot's own element as data. When buying for "Me", a click without a selected baby shows a
 * toast instead.
 */
using UnityEngine;
using Selbenex;
using LitJson;
using UnityEngine.UI;

public class PresentCell : SelbenexCachedListViewItem
{
	/// <summary>
	/// Background used when pay_type is "0"; lanseBg is used when it is "1".
	/// </summary>
	public Sprite fenseBg;
	public Sprite lanseBg;
	public Image cell1;
	public Text cell1Name;
	public Text cell1Money;
	public RawImage cell1Img;
	public Button cell1But;
	public Image cell2;
	public Text cell2Name;
	public Text cell2Money;
	public RawImage cell2Img;
	public Button cell2But;
	public Image cell3;
	public Text cell3Name;
	public Text cell3Money;
	public RawImage cell3Img;
	public Button cell3But;

	private JsonData mData;

	/// <summary>
	/// Downloaders are added once in Awake, one per image, and reused each time the row is rebound.
	/// </summary>
	private SelbenexImageDownloader cell1ImgDown;
	private SelbenexImageDownloader cell2ImgDown;
	private SelbenexImageDownloader cell3ImgDown;

	private void Awake()
	{
		cell1ImgDown = cell1Img.gameObject.AddComponent<SelbenexImageDownloader> ();
		cell2ImgDown = cell2Img.gameObject.AddComponent<SelbenexImageDownloader> ();
		cell3ImgDown = cell3Img.gameObject.AddComponent<SelbenexImageDownloader> ();
		cell1But.onClick.AddListener (OnClickCell1);
		cell2But.onClick.AddListener (OnClickCell2);
		cell3But.onClick.AddListener (OnClickCell3);
	}

	public override void UpdateViewWithData (object data, int index)
	{
		// Non-array data leaves the row untouched; arrays with zero or more than three elements
		// pass this check but match no branch, so slot visibility stays as it was.
		mData = data as JsonData;
		if (mData.GetJsonType () != JsonType.Array) {
			return;
		}
		// Example: a 2-element array shows cell1 and cell2, hides cell3, and fills the slots from
		// elements 0 and 1.
		if (mData.Count == 1) {
			cell1.gameObject.SetActive (true);
			cell2.gameObject.SetActive (false);
			cell3.gameObject.SetActive (false);
			setCell1 ();
		} else if (mData.Count == 2) {
			cell1.gameObject.SetActive (true);
			cell2.gameObject.SetActive (true);
			cell3.gameObject.SetActive (false);
			setCell1 ();
			setCell2 ();
		} else if (mData.Count == 3) {
			cell1.gameObject.SetActive (true);
			cell2.gameObject.SetActive (true);
			cell3.gameObject.SetActive (true);
			setCell1 ();
			setCell2 ();
			setCell3 ();
		}
	}

	private void setCell1(){
		JsonData miniData = mData [0];
		mPayTypeStatus (cell1, miniData.optString ("pay_type"));
		// The image is only requested when imgurl is non-empty; otherwise no download is started
		// and the RawImage is not touched here.
		if (!string.IsNullOrEmpty (miniData.optString ("imgurl"))) {
			cell1ImgDown.Download (miniData.optString ("imgurl"), 0);
		}
		cell1Name.text = miniData.optString("name");
		cell1Money.text = miniData.optString("price");
	}
	private void setCell2(){
		JsonData miniData = mData [1];
		mPayTypeStatus (cell2, miniData.optString ("pay_type"));
		if (!string.IsNullOrEmpty (miniData.optString ("imgurl"))) {
			cell2ImgDown.Download (miniData.optString ("imgurl"), 0);
		}
		cell2Name.text = miniData.optString("name");
		cell2Money.text = miniData.optString("price");
	}
	private void setCell3(){
		JsonData miniData = mData [2];
		mPayTypeStatus (cell3, miniData.optString ("pay_type"));
		if (!string.IsNullOrEmpty (miniData.optString ("imgurl"))) {
			cell3ImgDown.Download (miniData.optString ("imgurl"), 0);
		}
		cell3Name.text = miniData.optString("name");
		cell3Money.text = miniData.optString("price");
	}


	/// <summary>
	/// Any pay_type other than "0" or "1" leaves the slot's current sprite in place.
	/// </summary>
	private void mPayTypeStatus(Image bg, string pay_type){
		if ("0".Equals (pay_type)) {//亲密度
			bg.sprite = fenseBg;
		} else if ("1".Equals (pay_type)) {//游戏币
			bg.sprite = lanseBg;
		}
	}

	private void OnClickCell1(){
		// The baby check applies only when buying for "Me"; "Other" and any other value go
		// straight to the alert.
		if ("Me".Equals(VirtualShop.BuyFor)) {
			if (MireDex.SelectBaby == null) {
				ViewManager.inst.ShowToast ("请创建您的宝宝，才可以增加亲密度哦~");
				return;
			}
		} else if ("Other".Equals(VirtualShop.BuyFor)) {

		}
		// The alert receives element 0, so its content matches the slot that was tapped.
		ViewManager.inst.ShowMaskWindow(
			SelbenexUtil.Instantiate("UIPrefabs/VirtualShop/PresentAleart"),
			mData[0], 
			Transition.FadeIn,
			null,
			false
		);
	}

	private void OnClickCell2() {
		if ("Me".Equals(VirtualShop.BuyFor)) {
			if (MireDex.SelectBaby == null) {
				ViewManager.inst.ShowToast ("请创建您的宝宝，才可以增加亲密度哦~");
				return;
			}
		} else if ("Other".Equals(VirtualShop.BuyFor)) {

		}
		ViewManager.inst.ShowMaskWindow(
			SelbenexUtil.Instantiate("UIPrefabs/VirtualShop/PresentAleart"),
			mData[1], 
			Transition.FadeIn,
			null,
			false
		);
	}
	private void OnClickCell3() {
		if ("Me".Equals(VirtualShop.BuyFor)) {
			if (MireDex.SelectBaby == null) {
				ViewManager.inst.ShowToast ("请创建您的宝宝，才可以增加亲密度哦~");
				return;
			}
		} else if ("Other".Equals(VirtualShop.BuyFor)) {

		}
		ViewManager.inst.ShowMaskWindow(
			SelbenexUtil.Instantiate("UIPrefabs/VirtualShop/PresentAleart"),
			mData[2], 
			Transition.FadeIn,
			null,
			false
		);
	}
}
