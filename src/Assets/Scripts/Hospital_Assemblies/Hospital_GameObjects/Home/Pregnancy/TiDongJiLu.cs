/*
 * Runs a one-hour fetal-movement counting session in a Unity UI. The first tap on the record
 * button starts an hour countdown that drives the time text and the ring fill. Each later tap adds
 * one movement only when no five-minute window is open. When the hour ends, a GSJLTime row is
 * built from the start date, start time and count, the record is posted, and the list area is
 * resized. On Start, past records are requested and shown as rows. OnRequestSuccess tells the list
 * and save responses apart by URL.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using Selbenex;
using LitJson;

public class TiDongJiLu : SelbenexView, ISelbenexHttpReciever
{
    
    public Text mTimeText;
    public Text mButText;
    public Text mInfoText;
	public Image mRingImage;
    public Image mBottomImage;
    public Image mButtonImage;
    public Button btnHelp;
    
	public Button mRecordBut;
    public Button mStopBut;
    
    public ScrollRect mScrollRect;
    public RectTransform mContentRect;
    
    private UnityEngine.UI.LayoutElement mBottomElement;
    private Transform mBottomTrans;
    private SelbenexHttpRequest mHttpRequest;

    /// <summary>
    /// Taps since the session began; a value of 1 means the session just started, so the first tap
    /// is never counted as a movement.
    /// </summary>
    private int ClickCount;
    private int TaiDongCount;
    /// <summary>
    /// Set in SaveRecord before posting, so the save response still reads the submitted count after
    /// TaiDongCount has been reset.
    /// </summary>
    private int mSavedCount;//已提交的胎动次数
    
    private string startTimeYMD;
    private string startTimeHMS;
    
    /// <summary>
    /// Remaining seconds of the hour; CountDownForOneHour lowers it once per second, and stop or
    /// hour end restore it to 3600.
    /// </summary>
    private int textInt = 3600;//1小时的秒数
	
	// 5分钟计数器
	private int SPACE_SECOND = 300;
	/// <summary>
	/// Equals SPACE_SECOND only while no five-minute window is running; mRecordButAction uses that
	/// equality to decide whether a tap counts.
	/// </summary>
	private int seconds = 300;
    private void Awake()
    {
        // Created in Awake so the request component exists before Start calls GetRecordList.
        mHttpRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mHttpRequest.SetReciever(this);
       
        mBottomElement = mBottomImage.gameObject.GetComponent<UnityEngine.UI.LayoutElement>();
        
        btnHelp.onClick.AddListener(ShowHelp);
        mStopBut.onClick.AddListener(mStopButAction);
    }

    private void Start()
    {
        mBottomTrans = mBottomImage.transform;
        mRecordBut.onClick.AddListener(mRecordButAction);
        mRingImage.fillAmount = 0;
        
        GetRecordList();
    }

    private void mStopButAction()
    {
        // Halts both the hour countdown and any five-minute window; an interrupted session is not
        // saved.
        StopAllCoroutines();
        ClickCount = 0;
        TaiDongCount = 0;
        // Restored here because the halted five-minute coroutine never reaches its own reset,
        // which would otherwise block counting in the next session.
        seconds = SPACE_SECOND;
        mButtonImage.color = new Color32(145,224,204,255);
        textInt = 3600;
        mButText.text = "开始";
        mRingImage.fillAmount = 0;
        mTimeText.text = "01:00:00";
    }
    private void mRecordButAction()
    {
        mButtonImage.color = new Color32(82,190,164,255);
        ++ClickCount;
        Debug.LogError(ClickCount);
        // Example: tap 1 starts the hour; tap 2 counts movement 1 and opens a 300-second window; a
        // tap 100 seconds later only shows the toast; the first tap after the window closes counts
        // movement 2.
        if (ClickCount == 1)
        {
            mButText.text = "0";
            mTimeText.text = "01:00:00";
            startTimeYMD = DateTime.Now.ToString("yyyy-MM-dd");
            startTimeHMS = DateTime.Now.ToString("HH:mm:ss");
            StartCoroutine(CountDownForOneHour());
       
        }
        else if (ClickCount > 1)
        {
			if(seconds == SPACE_SECOND)
			{
				++TaiDongCount;
	            mButText.text = TaiDongCount.ToString();
				StartCoroutine(CountDownForFiveMinute());
			}
			else
			{
				ViewManager.inst.ShowToast("5分钟内连续胎动只能算一次胎动~");
			}
        }

    }

	IEnumerator CountDownForFiveMinute() { 
		// Counts down from 300 to 0 at one step per second, then restores the value so the next
		// tap can count again.
		while(seconds > 0) {
			--seconds;
			yield return new WaitForSeconds(1); // 等待1秒
		}
		seconds = SPACE_SECOND;
	}
    IEnumerator CountDownForOneHour()
    {
        while (textInt > 0)
        {
            --textInt;
            mTimeText.text = SelbenexTimeManager.getContinueTimeStrFromInt(textInt);
            // Ring fill is the elapsed fraction of the hour: with textInt at 2700, (3600 - 2700) /
            // 3600 = 0.25.
            mRingImage.fillAmount = (3600 - textInt)/3600f;
            yield return new WaitForSeconds(1); // 等待1秒
        }
        // Reached only when the full hour has run; stop cancels the coroutine before this point.
        GameObject timePerfab = SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Pregnancy/GSJLTime");
        GSJLTime scripts = timePerfab.GetComponent<GSJLTime>();
        scripts.mStartTime.text = startTimeYMD;
        scripts.mContinueTime.text = startTimeHMS;
        scripts.mSpaceTime.text = TaiDongCount.ToString();
        scripts.SetTaiDongStatus(TaiDongCount.ToString());
        
        SaveRecord(startTimeYMD + " " + startTimeHMS,TaiDongCount);
        
        SelbenexUtil.InsertToParent(mBottomTrans,timePerfab);
        
        // Rows are 88 high; once there are more than two, the heights follow the row count, so 3
        // rows give a bottom area of 264 and content of 976.
        if (mBottomTrans.childCount > 2)
        {
            mBottomImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mBottomTrans.childCount * 88);
            mBottomElement.minHeight = mBottomTrans.childCount * 88;
            mContentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,mBottomTrans.childCount * 88 + 712);
        }
        // Returns to the idle state so the next tap starts a new session.
        ClickCount = 0;
        TaiDongCount = 0;
        textInt = 3600;
        mButtonImage.color = new Color32(145,224,204,255);
        mButText.text = "开始";
        mRingImage.fillAmount = 0;
        mTimeText.text = "01:00:00";

    }

    private void ShowHelp()
    {
        JsonData data = new JsonData();
        data["title"] = "如何记录胎动";
        data["url"] = "http://app.pregnancy-care.example/webservice/viewHelp?code=T60";

        ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate ("UIPrefabs/Repository/KnowledgeDetail"), data, Transition.PushInFromBottom, null);
    }
    /// <summary>
    /// 保存相应的记录
    /// </summary>
    private void SaveRecord(string start,int continueInt)
    {
        //新提交保存进入的数据
        JsonData request = new JsonData ();
        request ["userid"] = MireDex.userInfo.getUid();
        request ["token"] = MireDex.userInfo.getToken();
        request ["start_time"] = start;
        // Always sent as 3600, because only full-hour sessions reach this method.
        request ["duration"] = 3600;
        request["move_count"] = continueInt;
        mSavedCount = continueInt;
        
        mHttpRequest.RequestUrlByPost ("/webservice/addFetalmoveRecord", request);	
        
    }

    /// <summary>
    /// 获取当前用户的数据
    /// </summary>
    private void GetRecordList()
    {
        JsonData request = new JsonData ();
        request ["userid"] = MireDex.userInfo.getUid();
        request ["token"] = MireDex.userInfo.getToken();
        // Only the first page of at most 100 records is requested, so at most 100 rows are built.
        request["now_page"] = 1;
        request["page_size"] = 100;
        mHttpRequest.RequestUrlByPost ("/webservice/getFetalmoveList", request);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if (url.Equals("/webservice/getFetalmoveList"))
        {
            Debug.Log("====获取会员胎动记录列表" +  data.ToJson());
            JsonData json = data["list"];

            // A missing or empty list leaves the area without rows.
            if (json == null || json.Count == 0)
            {
                return;
            }
            for (int i = 0; i < json.Count; i++)
            {
                JsonData item = json[i];
                GameObject timePerfab = SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Pregnancy/GSJLTime");
                GSJLTime scripts = timePerfab.GetComponent<GSJLTime>();
                scripts.mStartTime.text = item.optString("start_date");
                scripts.mContinueTime.text = item.optString("start_time");
                scripts.mSpaceTime.text = item.optString("move_count");
                scripts.SetTaiDongStatus(item.optString("move_count"));
                SelbenexUtil.AttachToParent(mBottomTrans, timePerfab);
            
                if (mBottomTrans.childCount > 2)
                {
                    mBottomImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mBottomTrans.childCount * 88);
                    mBottomElement.minHeight = mBottomTrans.childCount * 88;
                    mContentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,mBottomTrans.childCount * 88 + 712);
                }
            }
            
            
        }
        else if (url.Equals("/webservice/addFetalmoveRecord"))
        {
            //胎动记录的提示信息  ---记录成功之后，进行相应的判断
            ViewManager.inst.ShowToast("记录成功~");
            
            // The branches are checked in order: counts of 3, 4 and 5 give the normal message, 0
            // to 2 give the low message, and 6 or more give the high message.
            if (mSavedCount >= 3 && mSavedCount <= 5)
            {
                mInfoText.text = "胎动正常，准妈妈要记得每天定时监测哟！";
            }else if (mSavedCount <= 3)
            {
                mInfoText.text = "胎动次数偏低，建议重新监测或咨询医生！";

            }else if (mSavedCount >= 5)
            {
                mInfoText.text = "胎动次数偏高，建议重新监测或咨询医生！";

            }
        }		
    }
		
    public void OnRequestError(string url, string status, string msg)
    {
        // Failures from either request go to the shared handler; view state is left as it was.
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestStart(string url)
    {
        
    }
    
    public void OnRequestEnd(string url)
    {
        
    }
}
