/*
 * Times contractions with a single start/stop button and keeps the records both on screen and on
 * the server. A tap starts a coroutine that counts up one second at a time to 120, driving the
 * clock text and the ring. A second tap, or reaching 120, ends the run through mAddPerfabToBottom.
 * That method adds a row near the top, posts the record and compares this start with the previous
 * one from the same session. Start also fetches up to 50 saved records, which OnRequestSuccess
 * appends as rows.
 */
using System;
using UnityEngine;
using System.Collections;
using Selbenex;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;
public class GongSuoJiLu : SelbenexView,ISelbenexHttpReciever {
	public Button mRecordBut;//记录按钮
	public Text mTimeText;//时间
	public Text mAleartText;//提示语
	public Text mButText;//按钮文字
	public Image mRingImage;//时间外围指示图
	public Image mBottomImage;//下部记录部分
	public Image mButtonImage;//记录按钮图片
	public Button btnHelp;
	public RectTransform mContentRect;
	public ScrollRect mScrollRect;
	
	private LayoutElement mBottomElement;
	/// <summary>
	/// Elapsed seconds of the running contraction; reset to 0 after each one ends.
	/// </summary>
	private int seconds; //计时时间
	private Transform mBottomTrans;//下边记录列表部分
	private SelbenexHttpRequest mHttpRequest;
	private Coroutine CountDownCoroutine;
	/// <summary>
	/// Only starts timed in this session are added here, not records loaded from the server, so the
	/// first new contraction always shows "-" as its interval.
	/// </summary>
	private List<System.DateTime> mStartTime  = new List<System.DateTime>(); //宫缩开始时间，用来计算两次宫缩之间的时间
	/// <summary>
	/// When true, the next tap starts timing; both the tap handler and the coroutine's natural end
	/// flip it.
	/// </summary>
	private bool isStart = true;
	private int mSpaceTime = 5;  //宫缩间隔时间

	private string startTimeHMS;
	private System.DateTime startDateTime;

	private void Awake ()
	{

		mHttpRequest = gameObject.AddComponent<SelbenexHttpRequest> ();
		mHttpRequest.SetReciever (this);


		
		mBottomElement = mBottomImage.gameObject.GetComponent<LayoutElement>();
        btnHelp.onClick.AddListener(ShowHelp);
	}
	// Use this for initialization
	void Start () {

		mBottomTrans = mBottomImage.transform;

		mRecordBut.onClick.AddListener(mRecordButAction);

		mRingImage.fillAmount = 0;

		GetRecordList();
	}

    private void ShowHelp()
    {
        JsonData mJsonData = new JsonData();
        mJsonData["title"] = "如何记录宫缩";
        mJsonData["url"] = "http://app.example//webservice/viewHelp?code=T80";
        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/Repository/KnowledgeDetail"), mJsonData, Transition.PushInFromBottom, null, true);
    }

	/// <summary>
	/// 开始按钮操作
	/// </summary>
	private void mRecordButAction()
	{

		// The start time is captured as display text and as a DateTime for the later save and
		// interval.
		if(isStart)
		{
			mButText.text = "结束";
			CountDownCoroutine = StartCoroutine(CountDownForTwoMinute());
			startTimeHMS = System.DateTime.Now.ToString("HH:mm:ss");
			startDateTime = System.DateTime.Now;

		}
		else
		{
			// Stopping the coroutine first keeps it from ending this contraction a second time
			// when it reaches 120.
			StopCoroutine();
			mAddPerfabToBottom();
		}
		isStart = !isStart;
	}

	IEnumerator CountDownForTwoMinute()
	{
		// seconds is raised before the wait, so the first update shows 1 second at once; the ring
		// fills by seconds / 120, so 30 seconds gives 0.25.
		while (seconds < 120) {
			seconds += 1;

			mTimeText.text = SelbenexTimeManager.getMiniteAndSecondFromInt(seconds);

			mRingImage.fillAmount = seconds / 120f;
		
			yield return new WaitForSeconds (1);
		}
		// Reaching 120 ends the contraction without a tap, so isStart is flipped here to let the
		// next tap start again.
		mAddPerfabToBottom();
		isStart = !isStart;
	}


	private void mAddPerfabToBottom()
	{
		

		// A run of 0 or 1 second adds no row and saves nothing, but the reset below still runs.
		if(seconds > 1)
		{
			GameObject mItemPerfab = SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Pregnancy/GSJLTime");
			GSJLTime mItem = mItemPerfab.GetComponent<GSJLTime>();

			mStartTime.Add(startDateTime);

			string strMinAna = SelbenexTimeManager.getMinAndSecFromInt(seconds);
			mItem.mStartTime.text = startTimeHMS;
			mItem.mContinueTime.text = strMinAna;

            //保存数据
            SaveRecord(startDateTime.ToString("yyyy-MM-dd HH:mm:ss"), strMinAna);


			// With only one start this session there is no earlier one to measure an interval
			// against.
			if(mStartTime.Count == 1)
			{
				mItem.mSpaceTime.text = "-";
			}
			else
			{
				string strFromEnd = SelbenexTimeManager.DateDiff(mStartTime[mStartTime.Count-1],mStartTime[mStartTime.Count-2]);
				
				Debug.LogError(strFromEnd);

				mItem.mSpaceTime.text = strFromEnd;

				mItem.SetGongSuoStatus(strFromEnd);

				// The interval text must start with whole minutes before the 分 character.
				// int.Parse reads that part, so text starting "3分" gives 3 and shows the
				// under-5-minute alert.
				int	mKey = strFromEnd.IndexOf('分');
				int strKey = int.Parse(strFromEnd.Substring(0,mKey));

				if(strKey < 5)
				{
					mAleartText.text = "与上次宫缩间隔小于5分钟，可能是临产征兆，准爸妈需要注意哟！";
					mAleartText.color = new Color32( 255, 174, 199, 255);
				}
				else
				{
					mAleartText.text = "宫缩间隔较长，还需等待，注意记录宫缩哟！";
					mAleartText.color = new Color32( 153, 153, 153, 255);
				}

			}


			// Index 1 puts the new row just after the container's first child, above rows added
			// earlier.
			SelbenexUtil.InsertToParent(mBottomTrans,mItemPerfab,1);
			mItemPerfab.transform.localScale = Vector3.one;
			
			// Past 3 children the container gets 88 per row and the scroll content 880 more, so 6
			// children give 528 and 1408.
			if(mBottomTrans.childCount > 3)
			{
				mBottomImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,mBottomTrans.childCount * 88);
				mBottomElement.minHeight = mBottomTrans.childCount * 88;
				mContentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,mBottomTrans.childCount * 88 + 880);
				
			}
		}


		//清空
		mButText.text = "开始";
		mTimeText.text = "00:00";
		mRingImage.fillAmount = 0;
		// Zeroing seconds lets the next run count from the start.
		seconds = 0;

	}

    /// <summary>
    /// Posts the start time and duration text; a successful reply shows a toast in
    /// OnRequestSuccess.
    /// </summary>
    private void SaveRecord(string start, string continueStr)
    {


        JsonData mData = new JsonData();


        mData["userid"] = MireDex.userInfo.getUid();
        mData["token"] = MireDex.userInfo.getToken();

        mData["start_time"] = start;
        mData["duration"] = continueStr;


        this.mHttpRequest.RequestUrlByPost("/webservice/addContractionRecord", mData, "1");

    }

    /// <summary>
    /// Loads the first page of up to 50 saved records; it is called once, from Start.
    /// </summary>
    private void GetRecordList()
    {


        JsonData mData = new JsonData();


        mData["userid"] = MireDex.userInfo.getUid();
        mData["token"] = MireDex.userInfo.getToken();

        mData["now_page"] = 1;
        mData["page_size"] = 50;

        this.mHttpRequest.RequestUrlByPost("/webservice/getContractionList", mData, "1");

    }

	public void OnRequestSuccess (string url, JsonData data)
	{
		 if (url.Equals("/webservice/getContractionList"))
		{
            Debug.LogError("获取会员宫缩记录列表" + data.ToJson());

            JsonData listInfo = data["list"];
            
            // A missing or empty list leaves the container as it was.
            if (listInfo == null || listInfo.Count == 0)
                return;
            else
            {

                // Saved rows are appended in server order with AttachToParent, while new ones go
                // near the top; sizing follows the same more-than-3 rule.
                for (int a = 0; a < listInfo.Count; a++)
                {
                    JsonData itemData = listInfo[a];

                    GameObject mItemPerfab = SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Pregnancy/GSJLTime");
                    GSJLTime mItem = mItemPerfab.GetComponent<GSJLTime>();
                    
                    mItem.mStartTime.text = itemData.optString("start_time");
                    mItem.mContinueTime.text = itemData.optString("duration");

                    mItem.mSpaceTime.text = itemData.optString("interval_time");

                    mItem.SetGongSuoStatus(itemData.optString("interval_time"));


                    SelbenexUtil.AttachToParent(mBottomTrans, mItemPerfab);

 

                    if (mBottomTrans.childCount > 3)
                    {
                        mBottomImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mBottomTrans.childCount * 88);
                        mBottomElement.minHeight = mBottomTrans.childCount * 88;
                        mContentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mBottomTrans.childCount * 88 + 880);

                    }
                }


            }


		}
        else if (url.Equals("/webservice/addContractionRecord"))
        {
            ViewManager.inst.ShowToast("记录成功~");
        }
	}
	
	public void OnRequestError (string url, string status, string msg)
	{
		RalraRix.HandleError(status, msg);
	}
	
	public void OnRequestStart (string url)
	{
	}
	
	public void OnRequestEnd (string url)
	{
	}
	
	/// <summary>
	/// Parameterless helper that calls MonoBehaviour's StopCoroutine; clearing the handle makes a
	/// second call do nothing.
	/// </summary>
	private void StopCoroutine()
	{
		if (CountDownCoroutine != null)
		{
			StopCoroutine(CountDownCoroutine);
			CountDownCoroutine = null;
		}
	}
}
