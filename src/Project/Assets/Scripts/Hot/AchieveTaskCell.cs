/*
 * Renders one task row and handles its action button. UpdateViewWithData fills in the text,
 * progress bar and reward icon from the row's JsonData and picks the button state from is_finish,
 * is_get and type. The button's label text then decides what a click does: claim a reward through
 * receiveReward, or open a screen that matches the task code. After a successful claim the cell
 * redraws itself, writes is_finish and is_get back into its data, pushes that data to the parent
 * list by index, and stores the returned currency totals in the user info.
 */
using System;
using UnityEngine;
using UnityEngine.UI;



using Selbenex;
using LitJson;

public class AchieveTaskCell : SelbenexCachedListViewItem , ISelbenexHttpReciever
{
    public JsonData mData;
    public RawImage mImage;
    public Image mRewardImage, mAwardImage;
    public Sprite mQu, mWeiLing, mYiLing, mTaoXin, mShuiJin, mHuise;
    public Text mTaskName, mTaskDesc, mProgress, mMoney, mAwardText;
    public Slider mSlider;
    public Button mCompleteBut;
    private SelbenexImageDownloader mImageDown;
	private SelbenexHttpRequest mRequest;
	/// <summary>
	/// Position of this row's data in the parent list; it is needed to write the claimed state back
	/// after receiveReward succeeds.
	/// </summary>
	private int mDataindex;

    void Awake()
    {
        mImageDown = mImage.gameObject.AddComponent<SelbenexImageDownloader>();
        mCompleteBut.onClick.AddListener(OnClickCompleteBut);
        mRequest = this.gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);
    }

    public override void UpdateViewWithData(object d, int index)
    {
        // A direct cast, so anything that is not JsonData throws InvalidCastException.
        mData = (JsonData)d;
        mDataindex = index ;
        
        mTaskName.text = mData.optString("name");
        mTaskDesc.text = mData.optString("description");
        // Only the value "1" selects mTaoXin; any other value, including an absent one, selects
        // mShuiJin.
        if ("1".Equals(mData.optString("reward_type")))
        {
            mRewardImage.sprite = mTaoXin;
        }
        else
        {
            mRewardImage.sprite = mShuiJin;
        }
        mProgress.text = mData.optString("finish") + "/" + mData.optString("reach");
        // Uses float division: finish 3 and reach 5 give 0.6. A reach of 0 does not throw; it
        // yields infinity or NaN.
        mSlider.value = (float)mData.optInt("finish") / (float)mData.optInt("reach");
        mMoney.text = mData.optString("reward");
        // Four states: finished and claimed gives a disabled "已经领取"; finished and unclaimed gives
        // an enabled "领取奖励"; unfinished with type "2" gives a disabled "未完成"; unfinished with type
        // "1" gives an enabled "去完成". Any other combination leaves the sprites, label and button
        // exactly as the previous data set them.
        if ("1".Equals(mData.optString("is_finish")))
        {
            if ("1".Equals(mData.optString("is_get")))
            {
                mAwardImage.sprite = mYiLing;
                mAwardText.text = "已经领取";
                // Replaces the reward icon chosen above with the grey sprite.
                mRewardImage.sprite = mHuise;
                mCompleteBut.interactable = false;
            }
            else if ("0".Equals(mData.optString("is_get")))
            {
                mAwardImage.sprite = mWeiLing;
                mAwardText.text = "领取奖励";
                mCompleteBut.interactable = true;
            }
        }
        else if ("0".Equals(mData.optString("is_finish")))
        {
            if ("2".Equals(mData.optString("type")))
            {
                mAwardImage.sprite = mYiLing;
                mAwardText.text = "未完成";
                mRewardImage.sprite = mHuise;
                mCompleteBut.interactable = false;
            }
            else if ("1".Equals(mData.optString("type")))
            {
                mAwardImage.sprite = mQu;
                mAwardText.text = "去完成";
                mCompleteBut.interactable = true;
            }
        }
    }

    #region OnClick

    /// <summary>
    ///     完成任务
    /// </summary>
    private void OnClickCompleteBut()
    {
        // Dispatch reads the displayed label, so these strings must match the ones
        // UpdateViewWithData writes exactly.
        if ("领取奖励".Equals(mAwardText.text))
        {
            //领取奖励
           
            GetTheRewards();
        }
        else if ("去完成".Equals(mAwardText.text))
        {
            #region Z01每日签到

            // Z01 opens sign-in as a normal window, and Z02 opens the activity as a mask window
            // pushed in from the right.
            if ("Z01".Equals(mData.optString("code")))
            {
                GameObject obj = SelbenexUtil.Instantiate("UIPrefabs/Signin/Sginin");
                ViewManager.inst.ShowWindow(obj);
            }
            #endregion
            #region Z02 参与互动

            else if ("Z02".Equals(mData.optString("code")))
            {
                GameObject obj = SelbenexUtil.Instantiate("UIPrefabs/BabyInfo/AnsWerActivity");
                ViewManager.inst.ShowMaskWindow(obj, null, Transition.PushInFromRight, null, false);
            }
            #endregion

            // This starts a new if chain rather than continuing the one above; since the codes
            // differ, at most one branch runs for a given code.
            if ("Z03".Equals(mData.optString("code")))
            {
            	GameObject obj = SelbenexUtil.Instantiate("UIPrefabs/Main/BabyDevelop/MainUIBabyDevelop");
                ViewManager.inst.ShowWindow(obj);
            }
            else if ("Z04".Equals(mData.optString("code")))
            {
            	GameObject obj = SelbenexUtil.Instantiate("UIPrefabs/Main/BabyDevelop/MainUIBabyDevelop");
                ViewManager.inst.ShowWindow(obj);
            }
            else if ("Z05".Equals(mData.optString("code")) && RalraRix.JudgeLogin(false))
            {
            	// With no due date set, a toast appears and the date calculator opens 1.5 s later.
            	// The delay runs as a coroutine on this cell, so it stops if the cell is destroyed
            	// or deactivated first.
            	if (MireDex.userInfo.getDue_date() == null)
            	{
	                ViewManager.inst.ShowToast("请先设置您的预产期");
					this.StartCoroutine( RalraRix.DelayToInvokeDo(() =>
					{
		            	GameObject obj = SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Prepare/CalculateDate");
		                ViewManager.inst.ShowWindow(obj);
					}, 1.5f) );
            	}
            	else if (string.IsNullOrEmpty(MireDex.userInfo.getWeight())||string.IsNullOrEmpty ( MireDex.userInfo.getHeight()))
            	{
            		ViewManager.inst.ShowToast ( "请先前往个人中心设置您的身高体重" ) ;
            	}
            	else 
            	{
	            	GameObject obj = SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Graph/ToolGraphWeight");
                	ViewManager.inst.ShowWindow(obj);
            	}
            }
        }
    }

    #endregion

	private void GetTheRewards ()
	{
		// When not logged in, no request is sent and the cell stays as it is.
		if (!RalraRix.JudgeLogin(false))
		{
			return ;
		}
        JsonData _data = new JsonData();
        _data["userid"] = MireDex.userInfo.getUid();
        _data["token"] = MireDex.userInfo.getToken();
        // The server identifies the task by its code, not by the row index.
        _data["task_code"] = mData.optString("code");
		mRequest.RequestUrlByPost("/webservice/receiveReward", _data,"1");
	}

	#region implemented abstract members of ICachedViewParentRequest
	public void OnRequestSuccess (string url, LitJson.JsonData data)
	{
		if ("/webservice/receiveReward".Equals(url))
		{
            ViewManager.inst.ShowDialog("领取奖励成功");
            mAwardImage.sprite = mYiLing;
            mAwardText.text = "已经领取";
            mRewardImage.sprite = mHuise;
            mCompleteBut.interactable = false;
            // Writes the claimed state into the row data so that later redraws of this row show it
            // as claimed.
            mData["is_finish"] = "1";
            mData["is_get"] = "1";
            
            // Keeps the parent list's stored copy in step with the values just written.
            ViewParent.UpdateDataWithIndex (  mData , mDataindex );
            
            // int.Parse throws on a non-numeric value; the UI and data updates above have already
            // been applied by then.
            MireDex.userInfo.setGeneral_money(int.Parse(data.optString("general_money")));
            MireDex.userInfo.setCrystal_money(int.Parse(data.optString("crystal_money"))) ;
		}
	}

	public void OnRequestError (string url, string status, string msg)
	{
		RalraRix.HandleError(status,msg) ;
	}

	public void OnRequestStart (string url)
	{
	}

	public void OnRequestEnd (string url)
	{
	}
	#endregion
}
