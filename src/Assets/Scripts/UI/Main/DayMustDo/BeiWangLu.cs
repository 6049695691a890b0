/*
 * Shows one numbered checklist item, lets the user open its full text in a masked window, and lets
 * them mark it finished through a confirmation dialog. Start sets the text and sprite, clears six
 * cache entries built from yesterday's date, and restores the finished state from a cache entry
 * under a key made of today's date, the user's due date and mNumber. OnclickYes stores "1" under
 * that same key with PlayerPrefs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;



    public class BeiWangLu : MonoBehaviour
    {

        public string mNumber;

        public string mData;

        public Image mIsFinishImage;

        public Text mNumberText;

        public Text mContent;

        public Sprite mYes;

        public Sprite mNo;

        public Button mLookContent;

        public Button mIsFinish;

        private string mNowDay;

        private string key;

        private string isFinish = "0";

        // Use this for initialization
        void Start()
        {
            mIsFinishImage.sprite = mNo;
            mNowDay = System.DateTime.Now.ToString("yyyy-MM-dd");
            // The parts are joined with no separator, and the date comes first, so each new day
            // gives a new key and the item starts unfinished.
            key = mNowDay + MireDex.userInfo.getDue_date() + mNumber;
            DateTime t_yesterday = DateTime.Now.AddDays(-1);
            string yesterday = t_yesterday.ToString("yyyy-MM-dd");
            // i runs from 1 to 6, so six keys are cleared, each being yesterday's date, one digit
            // and a period.
            for (int i = 1; i < 7; i++)
            {
                string kkey = yesterday + i.ToString() + ".";
                RalraRix.ClearCacheData(kkey);
            }
            mIsFinish.onClick.AddListener(OnClickFinish);
            mNumberText.text = mNumber;
            // The look-content button is wired only when ChangeTextContent returns true; otherwise
            // tapping it does nothing.
            bool result = RalraRix.ChangeTextContent(mData, mContent, 1);
            if (result)
            {
                mLookContent.onClick.AddListener(OnClickLookContent);
            }

            if (RalraRix.GetCacheData(key) != null)
            {
                string cache = RalraRix.GetCacheData(key);
                // Only the exact value "1" counts as finished; any other cached value keeps the
                // "0" default and the mNo sprite.
                if (cache.Equals("1"))
                {
                    mIsFinishImage.sprite = mYes;
                    isFinish = cache;
                }
            }
        }

        void OnClickLookContent()
        {
            JsonData tempData = new JsonData();
            tempData["dec"] = mData;
            tempData["week"] = MireDex.userInfo.getDue_Week();
            tempData["day"] = MireDex.userInfo.getDue_Day();
            GameObject gameobject = SelbenexUtil.Instantiate("UIPrefabs/Main/DayMustDo/LookContent");
            LookContent lookContent = gameobject.GetComponent<LookContent>();
            lookContent.mData = tempData;
            ViewManager.inst.ShowMaskWindow(gameobject, tempData, Selbenex.Transition.FadeIn, null, false);
        }

        void OnClickFinish()
        {
            // Once isFinish is "1" the dialog no longer opens, so finishing cannot be undone from
            // this item.
            if (isFinish.Equals("0"))
            {
                ViewManager.inst.ShowDialog("您确定完成此项了吗？", OnclickYes, OnclickNo);
            }
        }

        void OnclickYes(object data)
        {

            mIsFinishImage.sprite = mYes;
            isFinish = "1";

            PlayerPrefs.SetString(key, isFinish);

        }
        /// <summary>
        /// 选择否
        /// </summary>
        void OnclickNo(object data)
        {

        }


    }
