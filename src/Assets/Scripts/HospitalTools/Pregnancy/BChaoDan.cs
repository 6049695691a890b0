/*
 * Shows the per-week values from the knowledge list service and lets the user switch weeks by
 * tapping buttons in a horizontal scroll strip. Start wires every button and sends one request.
 * OnRequestSuccess stores the reply in mData, places the pink marker and the strip for the user's
 * due week, and builds the first set of rows. Later taps reuse mData in buttonAction, which clears
 * the rows and rebuilds them for the tapped week, so taps made before the reply arrives do
 * nothing.
 */
using UnityEngine;
using Selbenex;
using UnityEngine.UI;
using LitJson;
public class BChaoDan : SelbenexView, ISelbenexHttpReciever {
	public Text mTimeText;
	public Image mPinkImage;
	public ScrollRect mScrollRect;

	public Transform mNormalTrans;//正常值
	public Transform mOtherTrans;//其他值
	public RectTransform mBCRectTrans;

	private RectTransform mContentTransform;
	private SelbenexHttpRequest mHttpRequest;
	private JsonData mData;
	private LayoutElement mNormalElement;
	private LayoutElement mOtherElement;

	private string mValueUrl;
	private string mNameStr;
	private string mValueStr;
	private int mScrollIndex;
	/// <summary>
	/// Runs before Start, so the request component and both LayoutElements exist before any reply
	/// or tap can use them.
	/// </summary>
	private void Awake ()
	{
		mHttpRequest = gameObject.AddComponent<SelbenexHttpRequest> ();
		mHttpRequest.SetReciever (this);

		mNormalElement = mNormalTrans.gameObject.GetComponent<LayoutElement>();
		mOtherElement = mOtherTrans.gameObject.GetComponent<LayoutElement>();
	}
	// Use this for initialization
	void Start () {

		mContentTransform = mScrollRect.content;
		// Collects every active Button under the scroll content; each button's GameObject name
		// doubles as the prop_code it selects, such as "06".
		Button[] ButArray = mContentTransform.GetComponentsInChildren<Button>();
		for(int i=0;i<ButArray.Length;i++)
		{
			// Copying into a per-iteration local gives each closure its own button; capturing i
			// instead would leave every listener with the loop's final index.
			Button but = ButArray[i];
			but.onClick.AddListener(()=>{
				buttonAction(but);
			});

		}
		RequestData();
	}

	/// <summary>
	/// Asks for the first page of up to 100 entries of type T20; OnRequestSuccess handles the
	/// reply.
	/// </summary>
	private void RequestData()
	{
		JsonData jd = new JsonData ();
		jd ["token"] = MireDex.userInfo.getToken ();
		jd ["userid"] = MireDex.userInfo.getUid ();
		jd ["now_page"] = (1);
		jd ["page_size"] = 100;
		jd ["type_code"] = "T20";
		jd ["get_prop"] = 1;
		jd ["show_type"] = 3;
		mHttpRequest.RequestUrlByPost ("/webservice/getKnowledgeList", jd, "1");
	}

	private void buttonAction(Button but)
	{
		// Only OnRequestSuccess sets mData, so taps before the list arrives are ignored.
		if (mData == null)
		{
			return;
		}
		mTimeText.text = but.name +"周B超单正常范围";


		// The marker's target x is the button's x shifted left by 75; the tween slides it there
		// over 0.2 seconds.
		float mSpaceX = but.transform.localPosition.x - 75;

		Debug.LogError(mSpaceX);

		Vector3 mPosVector3 = new Vector3(mSpaceX,mPinkImage.transform.localPosition.y,0);
		SelbenexTweener.BeginPosTween(mPinkImage.gameObject,mPinkImage.transform.localPosition,mPosVector3,null,0.2f,false,0f,SelbenexTweenCurves.TweenMethod.easeInBack);

		JsonData mInfoData = mData["list"];
		// Both row containers are emptied first, so rows from the previously selected week don't
		// pile up.
		SelbenexUtil.RecycleChildrenFrom (mBCRectTrans);
		SelbenexUtil.RecycleChildrenFrom(mNormalTrans);
		// Each list entry can add one row per prop whose prop_code equals the button name. An
		// empty prop_value gives a tappable OtherValue row under mBCRectTrans; any other value
		// gives a NormalValue name/value row under mNormalTrans.
		for(int i=0;i<mInfoData.Count;i++)
		{
			JsonData mDa = mInfoData[i];

			mNameStr = mDa.optString("title");
			mValueUrl = mDa.optString("url");

			JsonData mPropData = mDa["prop_list"];
			for(int j=0;j<mPropData.Count;j ++)
			{
				JsonData mproKeyData = mPropData[j];
				if(but.name.Equals(mproKeyData.optString("prop_code")))
				{
					mValueStr = mproKeyData.optString("prop_value");

					if(string.Empty.Equals(mValueStr))
					{
						GameObject mItemPrefab = SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Pregnancy/OtherValue");
						OtherButton mOtherButton = mItemPrefab.GetComponent<OtherButton>();
						mOtherButton.mText.text = mNameStr;
						mOtherButton.mUrl = mValueUrl;
						mOtherButton.title = mNameStr;
						SelbenexUtil.AttachToParent (mBCRectTrans, mItemPrefab);

					}
					else
					{
						GameObject mItemPrefab = SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Pregnancy/NormalValue");
						NormalValue mNormalValue = mItemPrefab.GetComponent<NormalValue>();
						mNormalValue.mNameText.text = mNameStr;
						mNormalValue.mValueText.text = mValueStr;
						mNormalValue.mUrl = mValueUrl;
						mNormalValue.title = mNameStr;


						SelbenexUtil.AttachToParent (mNormalTrans, mItemPrefab);

					}
				}

			}

		}

		// Each normal row reserves 88 units, so 5 rows give 440. The other section is sized from
		// mBCRectTrans's current height plus 90.
		mNormalElement.minHeight = mNormalTrans.childCount * 88;

		mOtherElement.minHeight = mBCRectTrans.rect.height + 90;
	}

	public void OnRequestSuccess (string url, JsonData data)
	{
		// Only the knowledge list reply is handled; any other url is ignored.
		if (url.Equals ("/webservice/getKnowledgeList")) {


			Debug.Log ("====="+data.ToJson());

			mData = data;
			// timeStr is the prop_code shown first. Weeks 6–9 become zero-padded ("08" for week
			// 8), and weeks 19 and up keep their digits ("25"). A value of -1, weeks under 6 and
			// weeks 10–18 stay at "06".
			string timeStr = "06";
			if(MireDex.userInfo.getDue_Week() != -1)
			{
				if(MireDex.userInfo.getDue_Week() >= 6 && MireDex.userInfo.getDue_Week() <=9)
				{
					timeStr = "0" + MireDex.userInfo.getDue_Week();
				}
				else if(MireDex.userInfo.getDue_Week() >= 19)
				{
					timeStr = MireDex.userInfo.getDue_Week().ToString();
				}
			}


			// For "06" the header, marker and strip keep their scene positions. Otherwise each
			// week step is 150 units, so week 8 puts the marker at x 300 and the content at -300 -
			// 375 = -675.
			if(! "06".Equals(timeStr))
			{
				mTimeText.text = timeStr +"周B超单正常范围";

				float mSpaceX = (MireDex.userInfo.getDue_Week() - 6) * 150;
				
				Vector3 mPosVector3 = new Vector3(mSpaceX,mPinkImage.transform.localPosition.y,0);
				mPinkImage.transform.localPosition = mPosVector3;
				mContentTransform.transform.localPosition = new Vector3(-mSpaceX - 375,mContentTransform.localPosition.y,0);
			}



			// Builds the rows for timeStr the same way buttonAction does, but without clearing the
			// containers first.
			JsonData mInfoData = data["list"];

			for(int i=0;i<mInfoData.Count;i++)
			{
				JsonData mDa = mInfoData[i];
				
				mNameStr = mDa.optString("title");
				mValueUrl = mDa.optString("url");
				
				JsonData mPropData = mDa["prop_list"];
				for(int j=0;j<mPropData.Count;j ++)
				{
					JsonData mproKeyData = mPropData[j];
					if(timeStr.Equals(mproKeyData.optString("prop_code")))
					{
						mValueStr = mproKeyData.optString("prop_value");
						
						if(string.Empty.Equals(mValueStr))
						{
							GameObject mItemPrefab = SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Pregnancy/OtherValue");
							OtherButton mOtherButton = mItemPrefab.GetComponent<OtherButton>();
							mOtherButton.mText.text = mNameStr;
							mOtherButton.mUrl = mValueUrl;
							mOtherButton.title = mNameStr;
							SelbenexUtil.AttachToParent (mBCRectTrans, mItemPrefab);
							
						}
						else
						{
							GameObject mItemPrefab = SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Pregnancy/NormalValue");
							NormalValue mNormalValue = mItemPrefab.GetComponent<NormalValue>();
							mNormalValue.mNameText.text = mNameStr;
							mNormalValue.mValueText.text = mValueStr;
							mNormalValue.mUrl = mValueUrl;
							mNormalValue.title = mNameStr;
							
							
							SelbenexUtil.AttachToParent (mNormalTrans, mItemPrefab);
							
						}
					}
					
				}
				
			}
			
			mNormalElement.minHeight = mNormalTrans.childCount * 88;
			// Unlike in buttonAction, the other section gets a fixed minimum height of 982 here.
			mOtherElement.minHeight = 982;
		}
	}

	public void OnRequestError (string url, string status, string msg)
	{
		// Status and message are passed to RalraRix.HandleError; this view itself changes nothing.
		RalraRix.HandleError(status, msg);
	}
	
	public void OnRequestStart (string url)
	{
	}
	
	public void OnRequestEnd (string url)
	{
	}
}
