/*
 * Shows a day's recipe list. On either of two Messenger events it posts the user's credentials,
 * due date and optional week and day to the knowledge-list endpoint. When the reply arrives, it
 * rebuilds one prefab cell per list entry and resizes the container. Start registers both
 * listeners and creates the HTTP component they use, and OnDestroy removes the listeners. isFuture
 * is set when a request is sent and copied into every entry when the reply is shown.
 */
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using System;

    public class RecipesCell : SelbenexView,ISelbenexHttpReciever
    {

        public RectTransform mDayImageRect1;

        public bool isFuture;

        private string WeekStr;

        private string DayStr;

        /// <summary>
        /// Created in Start and pointed back at this cell, so replies arrive in OnRequestSuccess or
        /// OnRequestError.
        /// </summary>
        SelbenexHttpRequest mRequest;


        // Use this for initialization
        void Start()
        {
            Messenger.AddListener<string, string>("bc_login_successBC_LOGIN_SUCCESS_REQUEST_BIZUO", AlreadyLogin);
            mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
            mRequest.SetReciever(this);
            Messenger.AddListener<string, string>("runner_stop_request_bizuo", RequestEveryDayData1);
        }

        void OnDestroy()
        {
            Messenger.RemoveListener<string, string>("bc_login_successBC_LOGIN_SUCCESS_REQUEST_BIZUO", AlreadyLogin);
            Messenger.RemoveListener<string, string>("runner_stop_request_bizuo", RequestEveryDayData1);

        }

        private void AlreadyLogin(string select_week, string select_day)
        {
            RequestEveryDayData(select_week, select_day);
        }

        private void ShowData(JsonData data)
        {
           
            // A null or empty list shrinks this container and its parent to zero height and hides
            // it.
            JsonData listData = data["list"];
            if (listData == null||listData.Count < 1)
            {
                SelbenexUtil.Log("listData == null ============");
                mDayImageRect1.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
                mDayImageRect1.parent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
                mDayImageRect1.gameObject.SetActive(false);
              return;
            }
            mDayImageRect1.gameObject.SetActive(true);
          
            // Old cells are recycled before the new list is added, so repeated replies don't pile
            // up.
            SelbenexUtil.RecycleChildrenFrom(mDayImageRect1);
            for (int i = 0; i < listData.Count; i++)
            {
                JsonData oneData = listData[i];
                // Each entry gets isFuture as it stands when the reply arrives.
                oneData["isFuture"] = isFuture;
                AddCellToBiZuo(i + 1, oneData);//1,列表下标从1开始
            }

            // Fixed 123 units per row: 4 entries give 492, set on both the container and its
            // parent.
            float height = listData.Count * 123;
            mDayImageRect1.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
            mDayImageRect1.parent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        }

        /// <summary>
        /// Stores week and day only after the request has been sent.
        /// </summary>
        private void RequestEveryDayData1(string week, string day)
        {
            RequestEveryDayData(week, day);
            WeekStr = week;
            DayStr = day;
        }

        private void RequestEveryDayData(string week = null, string day = null)
        {
            // Nothing is sent unless the user is logged in and a due date is known.
            if (MireDex.isLogin == 0 || (string.IsNullOrEmpty(MireDex.userInfo.getDue_date())))
            {
                return;
            }
            JsonData data = new JsonData();
            data["userid"] = MireDex.userInfo.getUid();
            data["token"] = MireDex.userInfo.getToken();
            data["due_date"] = MireDex.userInfo.getDue_date();
            data["type"] = "3";

            if (!string.IsNullOrEmpty(week))
            {
                data["week"] = week;
            }
            if (!string.IsNullOrEmpty(day))
            {
                data["day"] = day;
            }

            // isFuture is true only when both week and day are given, the due week is 0 or more,
            // and the chosen day is later. With current week 10 day 3, week 10 day 4 is future and
            // week 9 day 7 is not. int.Parse throws on non-numeric text.
            if (!string.IsNullOrEmpty(week) && !string.IsNullOrEmpty(day))
            {
                int select_week = int.Parse(week);
                int select_day = int.Parse(day);
                if (MireDex.userInfo.getDue_Week() >= 0 && !string.IsNullOrEmpty(MireDex.userInfo.getDue_date()))//已经登录
                {
                    int current_week = MireDex.userInfo.getDue_Week();
                    int current_day = MireDex.userInfo.getDue_Day();
                    if (select_week > current_week || (select_week == current_week && select_day > current_day))
                    {
                        isFuture = true;
                    }
                    else
                    {
                        isFuture = false;
                    }
                }
                else
                {
                    isFuture = false;
                }
            }
            else
            {
                isFuture = false;
            }

            SelbenexUtil.Log(" =============parameters============   " + data.ToJson());
            mRequest.RequestUrlByPost("/webservice/getKpushKnowledgeList", data, "1");

        }


        /// <summary>
        /// 添加一个元素到每日必做表
        /// </summary>
        /// <param name="orderNumber">表索引</param>
        /// <param name="data">数据</param>
        private void AddCellToBiZuo(int orderNumber, JsonData data)
        {
            GameObject cell = SelbenexUtil.Instantiate("UIPrefabs/Main/BiZuo/meRecipesCell");
            meiRecipesCell oneCell = cell.GetComponent<meiRecipesCell>();


            // tempData is the same object as the list entry, so the number is also written into
            // the reply data.
            JsonData tempData = data;
            tempData["number"] = orderNumber;
            oneCell.mData = tempData;
    
            SelbenexUtil.AttachToParent(mDayImageRect1, cell);
        }



        public void OnRequestError(string url, string status, string msg)
        {
            RalraRix.HandleError(status, msg);
        }

        public void OnRequestSuccess(string url, JsonData data)
        {
            // Only replies from this endpoint are handled; after the cells are built, the daily
            // and recipe counts are broadcast with type "3".
            if ("/webservice/getKpushKnowledgeList".Equals(url))
            {
                Debug.Log("获取每日食谱任务    " + data.ToJson ());
                ShowData(data);
                Messenger.Broadcast<string, int, int>("BC_MEIRI_REQUEST_SUCCESS", "3", data.optInt("daily_cnt"), data.optInt("recipes_cnt"));
            }


        }

        public void OnRequestStart(string url)
        {

        }

        public void OnRequestEnd(string url)
        {

        }

    }
