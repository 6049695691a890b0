/*
 * Shows one daily-task row from a JsonData record and keeps track of which tasks were finished
 * today. ShowData reads isFuture, title, time_title and id from mData. It takes the finished state
 * from one cache string under "doItEveryDay", which holds comma-separated entries of the form
 * date*id. Tapping the content opens a view chosen by the record's type. Tapping finish, after a
 * login check and a confirmation, rewrites that string to keep only today's entries plus this id,
 * then broadcasts "missonOK".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;



public class meiRecipesCell : MonoBehaviour
{

    public JsonData mData;

    public Image mIsFinishImage;

    public Text mNumberText;

    public Text mContent;

    public Sprite mYes;

    public Sprite mNo;

    public Button mLookContent;

    public Button mIsFinish;

    private string mNowDay;

    private string isFinish = "0";

    /// <summary>
    /// Every instance of this class uses the same key, so all rows read and rewrite one shared
    /// list.
    /// </summary>
    private string key = "doItEveryDay";

    private bool isFuture;


    // Use this for initialization
   void Start ()
    {
        mNowDay = DateTime.Now.Date.ToString("yyyy-MM-dd");
        mIsFinish.onClick.AddListener(OnClickFinish);
        mLookContent.onClick.AddListener(OnClickLookContent);
        ShowData();


    }

    private void ShowData()
    {
        RalraRix.setTextSize(mContent);
        RalraRix.setTextSize(mNumberText);
        if (mData != null)
        {
            // The explicit cast expects isFuture in mData to hold a boolean; future items have
            // their finish button hidden.
            isFuture = (bool)mData["isFuture"];
            if(isFuture){
                mIsFinish.gameObject.SetActive(false);
            }
            if (PlayerPrefs.HasKey(key)){
                string cachedate = RalraRix.GetCacheData(key);
                string[] AlreadyFinish = cachedate.Split(',');
                for (int i = 0; i < AlreadyFinish.Length; i++)
                {
                    string[] arry = AlreadyFinish[i].Split('*');
                    // Both the date and the id must match: with entries "D1*4,D2*7" and today D2,
                    // only the row with id 7 is marked finished.
                    if (arry[0].Equals(mNowDay) && arry[1].Equals(mData.optString("id")))//此条已完成。
                    {
                        isFinish = "1";
                    }
                }
            }
            if ("1".Equals(isFinish))
            {
                mIsFinishImage.sprite = mYes;
            }
            else
            {
                mIsFinishImage.sprite = mNo;
            }

            // A leading space is added to the title before it goes to ChangeTextContent.
            string tempStr = " " + mData.optString("title");
            mNumberText.text = mData.optString("time_title");
            RalraRix.ChangeTextContent(tempStr, mContent, 1);
            
        }
    }

    //查看详情
    void OnClickLookContent()
    {
            // Nothing opens unless JudgeLogin(false) returns true. Type "3" opens the music view
            // keyed by id, "1" opens the knowledge detail, and an empty type opens the recipe
            // dialog; any other type does nothing.
            if (RalraRix.JudgeLogin(false))
            {
            if ("3".Equals(mData.optString("type")))//胎教音乐
            {
                JsonData json = new JsonData();
                json ["type_code"] = "T00";
                json ["key_word"] = mData.optString("id");
                ViewManager.inst.ShowWindow (SelbenexUtil.Instantiate ("UIPrefabs/HospitalTools/Pregnancy/TaiJiaoYinyue"), json, Transition.PushInFromBottom);
            }
            else if ("1".Equals(mData.optString("type")))//知识
            {
                // This writes into mData itself, the same object that is then passed to the detail
                // window.
                mData["title"] = "每日必做";
                GameObject tmpView = SelbenexUtil.Instantiate("UIPrefabs/Repository/KnowledgeDetail");
                ViewManager.inst.ShowWindow(tmpView, mData,Transition.PushInFromBottom);
            }
            else if (string.IsNullOrEmpty(mData.optString("type")))
            {
                ViewManager.inst.ShowMaskWindow(SelbenexUtil.Instantiate("UIPrefabs/Main/BiZuo/DialogRecipes"), mData, Transition.PushInFromTop, null, false);
            }

        }
    }

    //完成
    void OnClickFinish()
    {
        // This check blocks future items even if the hidden button is somehow clicked.
        if(isFuture){
            return;
        }
        if (RalraRix.JudgeLogin(false))
        {
            if (isFinish.Equals("0"))
            {
                ViewManager.inst.ShowDialog("您确定完成此项了吗？", OnclickYes, OnclickNo);
            }
        }
    }

    void OnclickYes(object data)
    {
        string dates = null;
        mIsFinishImage.sprite = mYes;
        isFinish = "1";
        if (PlayerPrefs.HasKey(key))
        {
            string cachedate = RalraRix.GetCacheData(key);
            string[] AlreadyFinish = cachedate.Split(',');
            for (int i = 0; i < AlreadyFinish.Length; i++)
            {
                string[] arry = AlreadyFinish[i].Split('*');
                // Entries from other days are dropped, so the list holds only today's ids: with
                // "D1*4,D2*7", today D2 and id 9, it becomes "D2*7,D2*9".
                if (arry[0].Equals(mNowDay))//当天已完成的项目
                {
                    if (string.IsNullOrEmpty(dates))
                        dates = AlreadyFinish[i];
                    else
                        dates = dates + "," + AlreadyFinish[i];
                }
            }
        }
        if (string.IsNullOrEmpty(dates))
            dates = mNowDay + "*" + mData.optString("id");
        else
            dates = dates + "," + mNowDay + "*" + mData.optString("id");
        RalraRix.StorageCacheData(key, dates);
        // This is sent after each confirmed finish, with no data attached.
        Messenger.Broadcast("missonOK");
    }
    /// <summary>
    /// 选择否
    /// </summary>
    void OnclickNo(object data)
    {
       
    }

}
