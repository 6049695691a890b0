/*
 * Shows one baby entry in a cached list. UpdateViewWithData stores the row's JsonData and redraws
 * the avatar, sex icon, name and selected state from it. Clicking the background broadcasts that
 * same JsonData on "bc_select_baby". The image downloader is added in Awake, before any data
 * arrives.
 */
using Selbenex;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class BabyCell : SelbenexCachedListViewItem
{
		public Button btn_bg;
		public RawImage iv_img;
		public Image iv_arrow;
		public Image iv_sex;
		public Image iv_bg;
		public Text tv_baby_name;
		public JsonData mData;
		private SelbenexImageDownloader mImageDownloader;

		public Texture2D img_arrow1;
		public Texture2D img_arrow2;
		public Texture2D img_sex_boy;
		public Texture2D img_sex_girl;

		void Awake ()
		{
				mImageDownloader = iv_img.gameObject.AddComponent<SelbenexImageDownloader> ();
		}

		void Start ()
		{
				this.btn_bg.onClick.AddListener (mSelectEvent);
		}

		private void mSelectEvent ()
		{
				Messenger.Broadcast<JsonData> ("bc_select_baby", mData);
		}

		public override void UpdateViewWithData (object data, int index)
		{
				// A null row leaves the cell showing whatever it showed before.
				if (data == null) {
						return;
				}
				this.mData = (JsonData)data; 
				ShowData ();
		}

		private void ShowData ()
		{
				/*头像*/
				if (mData ["imgurl"] != null) {
						mImageDownloader.Download (mData.optString ("imgurl"), 0);
				}

				/*性别*/
				if ("1" == mData.optString ("period", "2")) {
						//停用
						iv_sex.gameObject.SetActive (false);
				} else {
						//启用
						iv_sex.gameObject.SetActive (true);
				}
				// For a sex value other than 1 or 2 the Image component is disabled. The branches
				// for 1 and 2 set the sprite without changing enabled.
				if (mData.optInt ("sex") == 1) {
						iv_sex.sprite = Sprite.Create (img_sex_boy, new Rect (0, 0f, img_sex_boy.width, img_sex_boy.height), Vector2.zero, 1.0f);
				} else if (mData.optInt ("sex") == 2) {
						iv_sex.sprite = Sprite.Create (img_sex_girl, new Rect (0, 0f, img_sex_girl.width, img_sex_girl.height), Vector2.zero, 1.0f);
				} else {
						iv_sex.enabled = false;
				}

				string realname = mData.optString ("realname");
				// An empty realname falls back to nickname, and to the fixed placeholder when
				// nickname is missing.
				if (string.IsNullOrEmpty (realname)) {
						tv_baby_name.text = mData.optString ("nickname", "XXX宝宝");
				} else {
						tv_baby_name.text = realname;
				}

				// is_default equal to 1 marks the selected baby, which gets the selected colours
				// and arrow one. Any other value, including a missing key, gives the unselected
				// look.
				if (mData.optInt ("is_default", 0) == 1) {
						this.iv_bg.color = SelbenexConst.COLOR_BABY_SELECT_ITEM_BG;
						this.tv_baby_name.color = Color.white;
						this.iv_arrow.sprite = Sprite.Create (img_arrow1, new Rect (0, 0f, img_arrow1.width, img_arrow1.height), Vector2.zero, 1.0f);
				} else {
						this.iv_bg.color = SelbenexConst.COLOR_BABY_NO_SELECT_ITEM_BG;
						this.tv_baby_name.color = SelbenexConst.COLOR_BABY_NO_SELECT_NAME_COLOR;
						this.iv_arrow.sprite = Sprite.Create (img_arrow2, new Rect (0, 0f, img_arrow2.width, img_arrow2.height), Vector2.zero, 1.0f);
				}

		}
}
