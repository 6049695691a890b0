/*
 * Drives a four-page horizontal gallery with a tab bar. Tapping a tab only scrolls the gallery.
 * The scroll callback then moves the title background and, through the four status methods, sets
 * mStatus, type and the highlighted tab. The search button opens a window that receives the
 * current type, so search follows the last page the scroll settled on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using Transition = Selbenex.Transition;

public class MorningMusic : SelbenexView {

	public RectTransform titleBGRect;
	public GameObject titleGame;
	public Button mBackBut;
	public Button mSearchBut;
	public Button mActivityBut;
	public Button mLearningBut;
	public Button mBodyBut;
	public Button mHabitsBut;
	public Text mActivityText;
	public Text mLearningText;
	public Text mBodyText;
	public Text mHabitsText;

	public SelbenexGalleryHorizontal gallery;
	
	/// <summary>
	/// Current page from 1 to 4, one more than its gallery index; Start sets it to 1.
	/// </summary>
	int mStatus;
	/// <summary>
	/// Code of the current page, passed as window data when the search window opens.
	/// </summary>
	string type = "T020101";
	/// <summary>
	/// Text color for unselected tabs; the selected tab's text is white.
	/// </summary>
	private Color32 mNormal = new Color32 (178, 190, 196, 255);
	
	void Start() {
		mBackBut.onClick.AddListener (this.OnClickBackBut);
		mSearchBut.onClick.AddListener (this.OnClickSearchBut);
		mActivityBut.onClick.AddListener (this.OnClickActivityBut);
		mLearningBut.onClick.AddListener (this.OnClickLearningBut);
		mBodyBut.onClick.AddListener (this.OnClickBodyBut);
		mHabitsBut.onClick.AddListener (this.OnClickHabitsBut);
		
		mStatus = 1;

		GameObject morningMusic1 =  SelbenexUtil.GetPrefab("UIPrefabs/HospitalTools/MorningMusic/MorningMusic1");
		GameObject morningMusic2 = SelbenexUtil.GetPrefab("UIPrefabs/HospitalTools/MorningMusic/MorningMusic2");
		GameObject morningMusic3 = SelbenexUtil.GetPrefab("UIPrefabs/HospitalTools/MorningMusic/MorningMusic3");
		GameObject morningMusic4 = SelbenexUtil.GetPrefab("UIPrefabs/HospitalTools/MorningMusic/MorningMusic4");
		
		// Each gallery entry is a one-key dictionary keyed by page index with an empty value.
		// Entries pair by position with prefabList, so both lists must keep the same length and
		// order.
		List<object> list = new List<object>();
		List<GameObject> prefabList = new List<GameObject> ();
		for (var i = 0; i < 4; i++) {
			Dictionary<int, string> dic = new Dictionary<int, string>();
			dic.Add (i, string.Empty);
			list.Add (dic);
			if (i == 0) {
				prefabList.Add (morningMusic1);
			} else if (i == 1) {
				prefabList.Add (morningMusic2);
			} else if (i == 2) {
				prefabList.Add (morningMusic3);
			} else if (i == 3) {
				prefabList.Add (morningMusic4);
			}
		}
		gallery.InitAllViewWith (list,prefabList);
		
		gallery.scrollRect.onValueChanged.AddListener(galleryScrolling);
	}
	
	public override void OnViewShown (object data, object result)
	{
		
	}
	
	void OnClickActivityBut()
	{
		// Skips the scroll when this page is already current. mStatus itself changes later, when
		// the scroll callback reaches this page's band.
		if (mStatus != 1) {
			gallery.ScrollTo (0, 20);
		}
	}
	
	void OnClickLearningBut()
	{
		if (mStatus != 2) {
			gallery.ScrollTo (1, 20);
		}
	}
	
	void OnClickBodyBut()
	{
		if (mStatus != 3) {
			gallery.ScrollTo (2, 20);
		}
	}
	
	void OnClickHabitsBut()
	{
		if (mStatus != 4) {
			gallery.ScrollTo (3, 20);
		}
	}
	
	void galleryScrolling(Vector2 v)
	{
		// v.x is the normalized horizontal position, and each page is a third of it, so the
		// background moves 186 per page: 0 gives -279, 1/3 gives -93, 2/3 gives 93 and 1 gives
		// 279. Overscroll outside 0..1 leaves it where it is.
		if (v.x >= 0 && v.x <= 1) {
			titleBGRect.localPosition = new Vector3 (186 * (v.x / (1 / 3.0F)) - 279, titleBGRect.localPosition.y, 0 );
		}
		// Status changes only inside these bands. Between them, e.g. at 0.2 or 0.5, the previous
		// tab stays highlighted, and negative overscroll counts as the first band.
		if (v.x < 0.1f) {
			ActivityStatus ();
		} else if (v.x >= 0.3f && v.x <= 0.4f) {
			LearningStatus();
		} else if (v.x >= 0.6f && v.x <= 0.7f){
			BodyStatus();
		} else if (v.x >= 0.9f) {
			HabitsStatus();
		}
	}
	
	void ActivityStatus()
	{
		mStatus = 1;
		type = "T020101";

		mActivityText.color = Color.white;
		mLearningText.color = mNormal;
		mBodyText.color = mNormal;
		mHabitsText.color = mNormal;
	}
	
	void LearningStatus()
	{
		mStatus = 2;
		type = "T020102";

		mActivityText.color = mNormal;
		mLearningText.color = Color.white;
		mBodyText.color = mNormal;
		mHabitsText.color = mNormal;
	}
	
	void BodyStatus()
	{
		mStatus = 3;
		type = "T020103";

		mActivityText.color = mNormal;
		mLearningText.color = mNormal;
		mBodyText.color = Color.white;
		mHabitsText.color = mNormal;
	}
	
	void HabitsStatus()
	{
		mStatus = 4;
		type = "T020104";

		mActivityText.color = mNormal;
		mLearningText.color = mNormal;
		mBodyText.color = mNormal;
		mHabitsText.color = Color.white;
	}
	
	void OnClickSearchBut()
	{
		GameObject musicSearch = SelbenexUtil.Instantiate ("UIPrefabs/HospitalTools/MorningMusic/MusicSearch");
		ViewManager.inst.ShowWindow(musicSearch, type, Transition.PushInFromBottom);
	}
	
	void OnClickBackBut()
	{
		ViewManager.inst.HideWindow(gameObject, null,Transition.PushOutToRight);
	}

}
