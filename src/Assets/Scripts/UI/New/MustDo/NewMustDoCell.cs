/*
 * Renders one list item and records its completion locally. UpdateViewWithData sets the title and
 * a background that cycles over three sprites. It enables the arrow and background click only when
 * a url exists, and sets the finish mark from a comma-separated cache string of date*id entries
 * kept under one key. Completing asks for confirmation, rewrites that string to keep only today's
 * entries plus the new one, plays a sound and broadcasts the message NewMustDo listens for. A
 * background click opens a tool window or a web view, depending on the item's type.
 */
using LitJson;
using Selbenex;
using System;
using UnityEngine;
using UnityEngine.UI;

public class NewMustDoCell : SelbenexCachedListViewItem, ISelbenexHttpReciever
{
    public Image mBackgroundImg;
    public Image mIsFinishImage;

    public Image iv_arrow;
    public Button mCompleteBut;
    public Button btn_bg;

    public Text mDoText;
    public Sprite mYes;
    public Sprite mNo;
    SelbenexHttpRequest mRequest;
    JsonData mData;

    /// <summary>
    /// Local date as yyyy-MM-dd, taken once in Awake. It is the date part of every cache entry this
    /// cell reads or writes.
    /// </summary>
    private string mNowDay;

    string isFinish = "0";
    /// <summary>
    /// One key shared by every cell, so all items' completions live in a single string.
    /// </summary>
    string key = "doItEveryDay";

    private bool isFuture;

    public Sprite pinkSprite;
    public Sprite purpleSprite;
    public Sprite blueSprite;

    #region MONOBEHAVIOUR

    void Awake()
    {
        mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
        mRequest.SetReciever(this);

        mCompleteBut.onClick.AddListener(OnClickCompleteBut);
        mNowDay = System.DateTime.Now.Date.ToString("yyyy-MM-dd");

    }

    void Start()
    {
        btn_bg.onClick.AddListener(mClickBgEvent);
    }

    void mClickBgEvent()
    {
        if (RalraRix.JudgeLogin(false))
        {
            // Type "3" opens the TaiJiaoYinyue prefab with the item id as key_word, and type "1"
            // opens the item's url in a web view. Other types do nothing, and both actions need
            // JudgeLogin to pass.
            if ("3".Equals(mData.optString("type")))
            {
                JsonData data = new JsonData();
                data["type_code"] = "T00";
                data["key_word"] = mData.optString("id");
                ViewManager.inst.ShowWindow(SelbenexUtil.Instantiate("UIPrefabs/HospitalTools/Pregnancy/TaiJiaoYinyue"), data, Transition.PushInFromBottom);
            }
            else if ("1".Equals(mData.optString("type")))
            {
                SelbenexNativeManager.inst.StartWebViewFromMobile(mData.optString("url"), "每日必做", "0");
            }
        }

    }

    #endregion
    #region Cell和数据有关代码

    public override void UpdateViewWithData(object data, int index)
    {
        // Reset first because the cell is reused for other items; otherwise a finished state from
        // the previous item would carry over.
        isFinish = "0";
        if (data != null)
        {
            mData = (JsonData)data;

            if (string.IsNullOrEmpty(mData.optString("url")))
            {
                iv_arrow.gameObject.SetActive(false);
                btn_bg.interactable = false;
            }
            else
            {
                iv_arrow.gameObject.SetActive(true);
                btn_bg.interactable = true;
            }

            // Example: indexes 0 and 3 get pinkSprite, 1 and 4 get purpleSprite, and 2 and 5 get
            // blueSprite.
            if (index % 3 == 0)
            {
                mBackgroundImg.sprite = pinkSprite;
            }
            else if (index % 3 == 1)
            {
                mBackgroundImg.sprite = purpleSprite;
            }
            else if (index % 3 == 2)
            {
                mBackgroundImg.sprite = blueSprite;
            }

            mDoText.text = mData.optString("title");


            isFuture = (bool)mData["isFuture"];

            // Presence is checked through PlayerPrefs, while the string is read through
            // RalraRix.GetCacheData. An entry counts only when its date is today and its id
            // matches, so completions from earlier days show as not finished.
            if (PlayerPrefs.HasKey(key))
            {
                string wholeData = RalraRix.GetCacheData(key);
                SelbenexUtil.Log("mNowData "+wholeData);

                string[] mWholeArray = wholeData.Split(',');
                for (int j = 0; j < mWholeArray.Length; j++)
                {
                    string[] itemArray = mWholeArray[j].Split('*');
                    if (itemArray[0].Equals(mNowDay) && itemArray[1].Equals(mData.optString("id")))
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

            // The finish mark is visible only for type "1" items; other types still get a sprite
            // but keep it hidden.
            if ("1".Equals(mData.optString("type")))
            {
                mIsFinishImage.gameObject.SetActive(true);
            }
            else
            {
                mIsFinishImage.gameObject.SetActive(false);
            }

        }
    }
    #endregion
    void OnClickCompleteBut()
    {
        // Items for a day after the user's current one cannot be completed.
        if (isFuture)
        {          
            return;
        }


        // An item already finished does not open the dialog again.
        if (RalraRix.JudgeLogin(false) && isFinish.Equals("0"))
        {
            ViewManager.inst.ShowDialog("您确定完成此项了吗？", OnclickYes, OnclickNo);
        }

    }

    void OnclickYes(System.Object data)
    {
        string writeStr = null;
        mIsFinishImage.sprite = mYes;
        isFinish = "1";

        if (PlayerPrefs.HasKey(key))
        {
            string wholeData = RalraRix.GetCacheData(key);

            // Entries with another date are dropped. Example: with today as D and stored
            // "D*3,E*5", completing id 8 writes "D*3,D*8".
            string[] mWholeArray = wholeData.Split(',');
            for (int j = 0; j < mWholeArray.Length; j++)
            {
                string[] itemArray = mWholeArray[j].Split('*');
                if (itemArray[0].Equals(mNowDay))
                {
                    if (string.IsNullOrEmpty(writeStr))
                    {
                        writeStr = mWholeArray[j];
                    }
                    else
                    {
                        writeStr = writeStr + "," + mWholeArray[j];
                    }
                }
            }

        }

        // With no earlier entries for today, the new entry is written alone and no leading comma
        // appears.
        if (string.IsNullOrEmpty(writeStr))
        {
            writeStr = mNowDay + "*" + mData.optString("id");
        }
        else
        {
            writeStr = writeStr + "," + mNowDay + "*" + mData.optString("id");
        }
        RalraRix.StorageCacheData(key, writeStr);

        BaByPlayMusic.Instance.MissionSucessPlayVoid();
        // NewMustDo plays its completion animation when this message arrives.
        Messenger.Broadcast("BC_MUST_DO_COPLETE_OK");

    }

    void OnclickNo(System.Object data)
    {

    }

    public void OnRequestSuccess(string url, JsonData data)
    {


        if ("/webservice/getKpushKnowledgeList".Equals(url))
        {




        }


    }

    public void OnRequestError(string url, string status, string msg)
    {
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestStart(string url)
    {
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }
}
