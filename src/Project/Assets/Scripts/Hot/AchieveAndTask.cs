/*
 * Runs a two-page horizontal gallery that switches between a daily-task page and an
 * achievement-task page, keeping the tab sprites, tab text colours and a sliding title highlight
 * in step. Start builds the gallery from two prefabs and placeholder data, then listens to scroll
 * changes. Scrolling moves titleBG and flips the tab state at the halfway point. Tab clicks act
 * only when the other page is current, which isBeiYun tracks. Each time the view is shown it
 * broadcasts "mUpdateTaskView" so that listeners such as the achievement list request their data
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Selbenex;

	//成就任务
public class AchieveAndTask : SelbenexView
{
	public Sprite mDay , mNoDay , mAchieve , mNoAchieve ;
	public Image mDayImage , mAchieveImage ;
	public Button closeHealthyBtn , mEveryDayTask , mAchieveTask , mMyAchieve ;
	public Image titleBG ;
	public SelbenexGalleryHorizontal gallery ;
	/// <summary>
	/// True while the daily-task page is current; DayStatus sets it true and AchieveStatus sets it
	/// false, and the tab click handlers read it.
	/// </summary>
	private bool isBeiYun ;
	
    void Start()
    {
        closeHealthyBtn.onClick.AddListener ( this.closeHealthyPanel ) ;
        mEveryDayTask.onClick.AddListener ( this.clickEveryDayTask ) ;
        mAchieveTask.onClick.AddListener ( this.clickAchieveTask ) ;
		mMyAchieve.onClick.AddListener ( this.OnClickMyArchieve ) ;
		isBeiYun = true ;
		mDayImage.sprite = mDay ;
		mAchieveImage.sprite = mNoAchieve ;

		GameObject everyDayTask = SelbenexUtil.GetPrefab ( "UIPrefabs/PersonCenter/EveryDayTask" ) ;
		GameObject athieveTask = SelbenexUtil.GetPrefab ( "UIPrefabs/PersonCenter/AchieveTask" ) ;
     
        List<object> dataList = new List<object>();
        List<GameObject > prefabList = new List<GameObject>();
        // The two lists are built in parallel, so index 0 holds the daily-task page and index 1
        // the achievement page; each page gets a one-entry dictionary keyed by its index with an
        // empty value.
        for (int i = 0; i < 2; i++)
        {
            Dictionary<int, string> data = new Dictionary<int, string>();
            data.Add(i,string.Empty);
            dataList.Add(data);
            if (i == 0)
            {
            	prefabList.Add ( everyDayTask ) ;
            }
            else if ( i == 1 )
            {
            	prefabList.Add ( athieveTask ) ;
            }
        }
		gallery.InitWith(dataList , prefabList );
		
        gallery.scrollRect.onValueChanged.AddListener(galleryScrolling);
	}

	public override void OnViewShown (object data, object result)
	{
		// Fires on every show, not just the first, so the task lists reload whenever this view
		// comes back.
		Messenger.Broadcast ( "mUpdateTaskView" ) ;
	}

	private void closeHealthyPanel()
    {
		ViewManager.inst.HideWindow(gameObject, null, Transition.PushOutToRight, SelbenexTweenCurves.TweenMethod.Linear, true, true);
	}
	//切换到每日任务
    private void clickEveryDayTask()
    {
        // Does nothing when the daily page is already current, so repeated clicks restart neither
        // the scroll nor the tween.
        if (!isBeiYun)
        {
            DayStatus();
            gallery.ScrollTo(0, 20);
    		// The endpoints 184 and -182 match the positions the scroll handler produces at v.x of
    		// 1 and 0.
    		SelbenexTweener.BeginPosTween ( titleBG.gameObject , new Vector3 (  184 , 0 , 0), new Vector3 ( -182 , 0 , 0) );
        }
    }
	//切换到成就任务
	private void clickAchieveTask()
    {
        if (isBeiYun)
        {
            AchieveStatus();
            gallery.ScrollTo(1, 20);
    		SelbenexTweener.BeginPosTween ( titleBG.gameObject , new Vector3 (  -182 , 0 , 0), new Vector3 ( 184 , 0 , 0) );
        }
    }
    
    //每日任务状态
    private void DayStatus()
    {
        isBeiYun = true;
        mEveryDayTask.GetComponentInChildren<Text>().color = new Color32(255, 255, 255, 255);

        mAchieveTask.GetComponentInChildren<Text>().color = new Color32(178, 190, 196, 255);
        mDayImage.sprite = mDay ;
        mAchieveImage.sprite = mNoAchieve ;
    }
    
    //成就任务状态
    private void AchieveStatus()
    {
        isBeiYun = false;
        mAchieveTask.GetComponentInChildren<Text>().color = new Color32(255, 255, 255, 255);
        mEveryDayTask.GetComponentInChildren<Text>().color = new Color32(178, 190, 196, 255);
        mDayImage.sprite = mNoDay ;
        mAchieveImage.sprite = mAchieve ;
    }
    //滑动
    private void galleryScrolling(Vector2 v)
    {
        // Overscroll outside 0..1 leaves the highlight where it is, but the tab state below is
        // still updated.
        if (v.x >= 0 && v.x <= 1)
		{
			Vector3 pos = titleBG.transform.localPosition ;
            // Linear map from scroll 0..1 to x -182..184: v.x of 0 gives -182, 0.5 gives 1, and 1
            // gives 184.
            pos.x =  366 * v.x - 182;
			titleBG.transform.localPosition = pos;
		}
		
        // Exactly 0.5 counts as the achievement page. Every scroll event re-applies the whole tab
        // state, including events caused by ScrollTo after a tab click.
        if (v.x >= 0.5f)
        {
            AchieveStatus();
        }
        if (v.x < 0.5f)
        {
            DayStatus();
        }
    }
    
    //点击我的成就
    private void OnClickMyArchieve ()
    {
    	GameObject obj = SelbenexUtil.Instantiate("UIPrefabs/PersonCenter/MyAchieve");
    	ViewManager.inst.ShowWindow ( obj );
    }

    public override void OnCoveredAnimation ()
    {
		base.OnCoveredAnimation ();
    }

    public override void OnResumeAnimation ()
    {
		base.OnResumeAnimation ();
    }
}
