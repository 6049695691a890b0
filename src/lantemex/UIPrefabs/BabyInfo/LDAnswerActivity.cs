/*
 * Runs a quiz screen that fetches a batch of questions from the server, shows one at a time in a
 * main panel while the following question is preloaded in a second panel, and slides the panels
 * when advancing. Start wires the HTTP component and buttons, then posts getQuestion;
 * OnRequestSuccess stores the list and fills both panels. Choices arrive through the public
 * RadioSelect (single choice and true/false) or MmultiselectSelect (multiple choice), and the next
 * button grades or advances. After the last question, question_status becomes 3 and AnswerFinish
 * posts the tally, whose success response closes this window and opens the finish window.
 * currentRequestion is shared by all steps and always points one past the question on screen,
 * because ShowData increments it.
 */
using Selbenex;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LDAnswerActivity : SelbenexView, ISelbenexHttpReciever
{

    public Text tv_answer_title;
    public Text tv_hint;
    public Text tv_result_hint;
    public Text tv_analysis;
    private Text tv_next;
    public Button btn_next;
    public Button btn_back;
    public Button btn_select_resolution;
    public Image iv_result_hint;
    public SelbenexCachedListView mListView;
    public AnimationCurve TweenCurve;

    public Text tv_answer_title_1;
    public Text tv_hint_1;
    public SelbenexCachedListView mListView_1;

    public Transform QuestionContent;
    public Transform QuestionContentNext;

    private GameObject itemPrefab;
    /// <summary>
    /// Option items for the main panel, each tagged type "0"; textData_1 holds the preview panel's
    /// options, tagged "1".
    /// </summary>
    private List<object> textData;
    private List<object> textData_1;
    /// <summary>
    /// 多选答案列表
    /// </summary>
    private List<JsonData> MultiselectAnswerList;

    private SelbenexHttpRequest request;
    /// <summary>
    /// next is the preview panel's resting position, now the main panel's, and last is now mirrored
    /// to the opposite side of next, e.g. next.x 800 gives last.x -800.
    /// </summary>
    Vector3 next, now, last;

    JsonData mData;

    /// <summary>
    /// Question type read in ShowData: 0 single choice, 1 multiple choice, 2 true/false.
    /// </summary>
    public int is_multiselect = 0;

    /// <summary>
    /// 0 unanswered, 1 wrong, 2 right, 3 quiz finished.
    /// </summary>
    public int question_status = 0;

    int currentRequestion = 0;

    /// <summary>
    /// Number of correct options for the current question, compared against the selection count in
    /// multiple choice.
    /// </summary>
    int right_cnt = 0;

    /// <summary>
    /// Running count of correct answers, incremented in Result and sent by AnswerFinish.
    /// </summary>
    int rightTotleNumber =0;

    void Start()
    {
        TweenCurve = SelbenexTweenCurves.TweenMethod.easeOutBack;

        request = gameObject.AddComponent<SelbenexHttpRequest>();

        textData = new List<object>();
        textData_1 = new List<object>();
        MultiselectAnswerList = new List<JsonData>();
        // The receiver must be registered before InitData posts, or the response callbacks would
        // not reach this class.
        request.SetReciever(this);

        // InitView must run first because it resolves tv_next, which ShowData writes.
        InitView();
        InitData();
    }



    private void InitData()
    {
        JsonData json = new JsonData();
        json["userid"] = MireDex.userInfo.getUid();
        json["token"] = MireDex.userInfo.getToken();

        // Requests a batch of size 5; the response is handled in OnRequestSuccess by matching the
        // same url.
        json["size"] = 5;
        json["due_date"] = MireDex.userInfo.getDue_date();
        SelbenexUtil.Log(" ========================================= + " + MireDex.userInfo.getDue_date());
        request.RequestUrlByPost("/webservice/getQuestion", json, "1");
    }

    public void SwitchQuestion()
    {
        // Disabled for the 0.4 s slide so a second press cannot start another switch;
        // ResetCalendar re-enables it.
        btn_next.enabled = false;

        SelbenexTweener.BeginPosTween(QuestionContentNext.gameObject, next, now, null, 0.4f, false, 0, TweenCurve);

        // The preview panel slides in from next to now while the main panel slides out to last;
        // ResetCalendar runs when this tween ends.
        SelbenexTweener.BeginPosTween(QuestionContent.gameObject, now, last, ResetCalendar, 0.4f, false, 0, TweenCurve);

    }

    private void ResetCalendar()
    {
        // Loads the question the preview panel was showing into the main panel, then snaps both
        // panels back, so the swap looks continuous.
        ShowData(mData[currentRequestion]);
        //当前日历复位
        QuestionContent.localPosition = now;
        //切换日历复位
        QuestionContentNext.localPosition = next;
        SelbenexTweener.BeginPosTween(QuestionContentNext.gameObject, QuestionContentNext.localPosition, next, null, 0.01f, false, 0, TweenCurve);

        // ShowData has already incremented the index, so with 5 questions, after showing index 4
        // the value is 5 and no preview is loaded.
        if (currentRequestion < mData.Count)
        {
            ShowNext(mData[currentRequestion]);
        }
        btn_next.enabled = true;
    }

    private void Result()
    {
        iv_result_hint.gameObject.SetActive(true);
        if (question_status == 1)
        {
            tv_result_hint.text = "答错了真可惜，再接再厉吧！";
        }
        else if (question_status == 2)
        {
            tv_result_hint.text = "恭喜你，答对啦！";
            rightTotleNumber++;
        }

        (iv_result_hint.rectTransform as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 130 + tv_result_hint.preferredWidth);

        // Since ShowData already advanced the index, equality means the answered question was the
        // last one.
        if (currentRequestion == mData.Count)
        {
            question_status = 3;
            tv_next.text = "完成";
        }
        else
        {
            tv_next.text = "下一题";
        }

    }

    private void ShowData(JsonData data)
    {
        // Resets per-question state: clears options, blanks the button label, marks it unanswered
        // and hides result and analysis.
        textData.Clear();
        tv_next.text = string.Empty;
        question_status = 0;
        mListView.gameObject.SetActive(true);
        iv_result_hint.gameObject.SetActive(false);
        tv_analysis.gameObject.SetActive(false);
        tv_analysis.text = "<color='#7DBF2BFF'>[解析]：</color>" + data.optString("description");
        is_multiselect = data.optInt("is_multiselect");
        right_cnt = data.optInt("right_cnt");
        if (is_multiselect == 1)
        {
             tv_answer_title.text = "[多选]<color='#FFFFFFFF'>" + data.optString("question") + "</color>";
            
        }
        else if(is_multiselect ==0)
        {
            tv_answer_title.text = "[单选]<color='#FFFFFFFF'>" + data.optString("question") + "</color>";
        }
        else if (is_multiselect == 2)
        {
            tv_answer_title.text = "[判断]<color='#FFFFFFFF'>" + data.optString("question") + "</color>";
        }
        JsonData list = data["list"];
        for (int i = 0; i < list.Count; i++)
        {
            JsonData mdbean = list[i];
            // Writes the tag into the shared JsonData in mData, replacing the "1" that ShowNext
            // set while this question was the preview.
            mdbean["type"] = "0";
            textData.Add(mdbean);
        }
        mListView.InitWith(textData, itemPrefab, false);
        currentRequestion++;
    }


    private void ShowNext(JsonData data)
    {
        textData_1.Clear();

        if (is_multiselect == 1)
        {
            tv_answer_title_1.text = "[多选]<color='#FFFFFFFF'>" + data.optString("question") + "</color>";
        }
        else
        {
            tv_answer_title_1.text = "[单选]<color='#FFFFFFFF'>" + data.optString("question") + "</color>";
        }

        JsonData list = data["list"];
        for (int i = 0; i < list.Count; i++)
        {
            JsonData mdbean = list[i];
            // Tags each preview option "1", distinguishing it from the main panel's "0" items.
            mdbean["type"] = "1";
            textData_1.Add(mdbean);
        }
        mListView_1.InitWith(textData_1, itemPrefab, false);
    }


    private void InitView()
    {
        itemPrefab = SelbenexUtil.GetPrefab("UIPrefabs/BabyInfo/AnswerCell");
        tv_next = btn_next.GetComponentInChildren<Text>();
        btn_next.onClick.AddListener(mClicknextEvent);
        btn_back.onClick.AddListener(mClickBackEvent);
        btn_select_resolution.onClick.AddListener(mClickSelectResolutionEvent);
        next = QuestionContentNext.transform.localPosition;//切换日历
        now = QuestionContent.transform.localPosition;//这是当前日历
        // last keeps now's y and z and only flips next's x.
        last = now;
        last.x = -next.x;
    }

    private void mClickSelectResolutionEvent()
    {
        // Replaces the option list with the analysis text.
        mListView.gameObject.SetActive(false);
        tv_analysis.gameObject.SetActive(true);
        iv_result_hint.gameObject.SetActive(false);
    }

    private void mClickBackEvent()
    {

        // Also called after an empty question list and after the finish response.
        ViewManager.inst.HideMaskWindow(gameObject, null, Transition.PushOutToRight, null, false, true);
    }
    /// <summary>
    /// 下一题事件
    /// </summary>
    void mClicknextEvent()
    {
        SelbenexUtil.Log(currentRequestion + " ====mClicknextEvent question_status =============" + mData.Count+"====mData.Count===================== +++++====" + question_status);

        switch (is_multiselect)
        {
            case 0: // 单选
            case 2: // 判断
                // Single choice and true/false ignore presses until RadioSelect has set a result.
                if (question_status != 0)
                {
                    if (currentRequestion == mData.Count)//完成考试
                    {
                        question_status = 3;
                        tv_next.text = "完成";
                    }
                    else
                    {
                        SwitchQuestion();
                    }
                }
                break;
            case 1: // 多选
                // Multiple choice ignores presses while nothing is selected; the first press
                // grades, the second clears and advances.
                if (MultiselectAnswerList.Count > 0)
                {
                    if (question_status == 0)
                    {
                        Messenger.Broadcast<List<JsonData>>("BC_ANSWER_Multiselect_OK", MultiselectAnswerList);
                        for (int i = 0; i < MultiselectAnswerList.Count; i++)
                        {
                            JsonData data = MultiselectAnswerList[i];
                            // Any selected option with isRight 0 makes the whole answer wrong.
                            if (data.optInt("isRight") == 0)
                            {
                                question_status = 1;
                                Result();
                                // Result may have set status 3 on the last question, so finishing
                                // is triggered here because the return skips the check at the end.
                                if (question_status == 3)
                                {
                                    AnswerFinish();
                                }
                                return;
                            }
                        }
                        // With no wrong picks, the answer counts only if every correct option was
                        // picked, e.g. right_cnt 3 with 2 picks is wrong.
                        if (right_cnt == MultiselectAnswerList.Count)
                        {
                            question_status = 2;
                            Result();
                        }
                        else
                        {
                            question_status = 1;
                            Result();
                        }
                        tv_next.text = "下一题";
                    }
                    else
                    {
                        this.MultiselectAnswerList.Clear();
                        SwitchQuestion();
                    }
                }
                break;
        }

        // Either branch can reach status 3, and this submits the result.
        if (question_status == 3)
        {
            AnswerFinish();
        }
    }


    private void AnswerFinish()
    {
        JsonData json = new JsonData();
        json["userid"] = MireDex.userInfo.getUid();
        json["token"] = MireDex.userInfo.getToken();
        // Sends only the number of correct answers, not per-question choices.
        json["right_cnt"] = rightTotleNumber;
        SelbenexUtil.Log("adsfas=df========= " + rightTotleNumber);
        request.RequestUrlByPost("/webservice/finishQuestion", json, "1");

    }

    public void RadioSelect(bool isRight)
    {
        // Maps the choice to status 2 or 1; Result shows the banner and adds to the tally on 2.
        if (isRight)
        {
            question_status = 2;
        }
        else
        {
            question_status = 1;
        }

        Result();
    }

    /// <summary>
    /// 多选
    /// </summary>
    public void MmultiselectSelect(JsonData data, bool isSlect)
    {
        if (isSlect)
        {
            MultiselectAnswerList.Add(data);
            // The button label switches to confirm on the first selection.
            if (!"确定".Equals(tv_next.text))
            {
                tv_next.text = "确定";
            }
        }
        else
        {
            // Removes by reference, so it must be the same JsonData instance that was added.
            MultiselectAnswerList.Remove(data);
            if(MultiselectAnswerList.Count < 1)
            {
                // With an empty label and list, mClicknextEvent ignores presses for this question.
                tv_next.text = string.Empty;
            }
        }
    }


    #region IHttpReciever接口方法
    public void OnRequestError(string url, string status, string msg)
    {
        // Error handling is delegated to RalraRix.HandleError.
        RalraRix.HandleError(status, msg);
    }

    public void OnRequestSuccess(string url, JsonData data)
    {
        if ("/webservice/getQuestion".Equals(url))
        {
            mData = data["list"];
            // An empty or missing list shows a toast and closes the screen instead of rendering.
            if (mData == null || mData.Count == 0)
            {
                ViewManager.inst.ShowToast("暂时每天相关题目哦！");
                mClickBackEvent();
                return;
            }
            SelbenexUtil.Log(currentRequestion + " ============= ");
            // Preloads index 1 into the preview before showing index 0; with a single question, 0
            // < 0 is false and no preview is shown.
            if (currentRequestion < mData.Count-1)
            {
                ShowNext(mData[currentRequestion + 1]);
            }
            ShowData(mData[currentRequestion]);
        }

        if ("/webservice/finishQuestion".Equals(url))
        {
            // Closes the quiz, then opens the finish window with the tally and question total.
            mClickBackEvent();
            JsonData json = new JsonData();
            json["rightTotleNumber"] = rightTotleNumber;
            json["count"] = mData.Count;
            ViewManager.inst.ShowMaskWindow(
                SelbenexUtil.Instantiate("UIPrefabs/BabyInfo/AnsWerFinishActivity"),
                json,
                Transition.PushInFromTop, null, false);

            SelbenexUtil.Log(" ============= " + rightTotleNumber);
        }
    }

    public void OnRequestStart(string url)
    {
        // A loading indicator covers every request from start to end.
        ViewManager.inst.ShowLoading();
    }

    public void OnRequestEnd(string url)
    {
        ViewManager.inst.HideLoading();
    }
    #endregion
}
