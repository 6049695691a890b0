/*
 * Shows one quiz answer option inside a cached list view and turns taps into selections reported
 * to the enclosing LDAnswerActivity. UpdateViewWithData must run first: it resets the marks, reads
 * is_right and the label from the row's JSON, and finds the activity. Single-choice and true/false
 * taps mark the cell at once and broadcast the outcome, so listening cells lock and the right
 * option is highlighted. Multiple-choice taps only toggle and report, and a later confirm
 * broadcast carrying the chosen items reveals the result.
 */
using System.Collections.Generic;
using UnityEngine;
using Selbenex;
using LitJson;
using UnityEngine.UI;

public class AnswerCell : SelbenexCachedListViewItem
{
    public Image iv_no_select;
    public Image iv_select;
    public Image iv_select_ok;
    public Image iv_select_error;
    public Button btn_bg;
    public Text tv_answer;
    int is_multiselect;
    /// <summary>
    /// 1 marks the correct option and 0 a wrong one, as loaded by ShowData.
    /// </summary>
    int is_right;
    JsonData mData;
    /// <summary>
    /// True once the user has picked this cell; in multiple choice it flips on each tap.
    /// </summary>
    private bool is_choice = false;
    private LDAnswerActivity lDAnswerActivity;

    /// <summary>
    /// Reads mData, so UpdateViewWithData must have run before Unity calls Start; listeners are
    /// added only for rows whose type is "0", so only those cells react to the two broadcasts.
    /// </summary>
    void Start()
    {
        if ("0".Equals(mData.optString("type")))
        {
            Messenger.AddListener<List<JsonData>>("BC_ANSWER_Multiselect_OK", mAnsWerConfirmEvent);
            Messenger.AddListener<bool>("sendAnswerErrorTofindOk", mSelectRadioError);
        }
        btn_bg.onClick.AddListener(mClickAnswerEvent);
    }

    /// <summary>
    /// Runs on every listening cell after a single-choice or true/false pick: all of them lock, and
    /// when the pick was wrong the correct cell shows iv_select to reveal the answer.
    /// </summary>
    private void mSelectRadioError(bool isok)
    {
        SelbenexUtil.Log("" + tv_answer.text);
        if (btn_bg.enabled)
        {
            btn_bg.enabled = false;
        }
        if (!isok && is_right == 1)
        {
            iv_select.gameObject.SetActive(true);
        }
    }

    void OnDestroy()
    {
        // The table is checked first so RemoveListener is only called for events that are still
        // registered.
        if (Messenger.eventTable.ContainsKey("BC_ANSWER_Multiselect_OK"))
        {
            Messenger.RemoveListener<List<JsonData>>("BC_ANSWER_Multiselect_OK", mAnsWerConfirmEvent);
        }
        if (Messenger.eventTable.ContainsKey("sendAnswerErrorTofindOk"))
        {
            Messenger.RemoveListener<bool>("sendAnswerErrorTofindOk", mSelectRadioError);
        }
    }

    /// <summary>
    /// list holds the chosen items, matched to this cell by their "id" strings; e.g. if it holds
    /// ids "3" and "5" and this chosen cell has id "5" with is_right 0, the cell shows the error
    /// mark.
    /// </summary>
    private void mAnsWerConfirmEvent(System.Collections.Generic.List<JsonData> list)
    {
        if (is_choice)
        {
            for (int i = 0; i < list.Count; i++)
            {
                string s = list[i].optString("id");
                if (s.Equals(this.mData.optString("id")))
                {
                    this.iv_select.gameObject.SetActive(false);
                    if (is_right == 0)
                    {

                        this.iv_select_error.gameObject.SetActive(true);
                        this.iv_select_ok.gameObject.SetActive(false);
                    }
                    else
                    {
                        this.iv_select_error.gameObject.SetActive(false);
                        this.iv_select_ok.gameObject.SetActive(true);
                    }
                }
            }
        }
        else if (is_right == 1)
        {
            // A correct option the user did not pick is highlighted so the missed answer is
            // visible.
            this.iv_select.gameObject.SetActive(true);
        }
        // Whatever the outcome, the cell takes no further taps after confirmation.
        if (btn_bg.enabled)
        {
            btn_bg.enabled = false;
        }
    }

    void mClickAnswerEvent()
    {
        SelbenexUtil.Log(" is_multiselect ===================" + lDAnswerActivity.is_multiselect);
        // The question kind comes from the activity, not from this cell's own is_multiselect
        // field: 0 single choice, 2 true/false, 1 multiple choice.
        switch (lDAnswerActivity.is_multiselect)
        {
            case 0: // 单选
            case 2: // 判断
                this.is_choice = true;
                if (this.is_right == 1)
                {
                    lDAnswerActivity.RadioSelect(true);
                    this.iv_select_ok.gameObject.SetActive(true);
                    // The broadcast reaches the other cells so they lock and, after a wrong pick,
                    // reveal the right one.
                    Messenger.Broadcast<bool>("sendAnswerErrorTofindOk", true);
                }
                else
                {
                    lDAnswerActivity.RadioSelect(false);
                    this.iv_select_error.gameObject.SetActive(true);
                    Messenger.Broadcast<bool>("sendAnswerErrorTofindOk", false);
                }

                btn_bg.enabled = false;
                break;
            case 1: // 多选
                SelbenexUtil.Log(" ==========================================" + is_choice);
                // A second tap on a chosen option deselects it; the same {id, isRight} object is
                // sent with false to remove it and true to add it.
                if (is_choice)
                {
                    JsonData json = new JsonData();
                    json["id"] = mData.optString("id");
                    json["isRight"] = is_right;
                    iv_select.gameObject.SetActive(false);
                    lDAnswerActivity.MmultiselectSelect(json, false);
                    this.is_choice = false;
                }
                else
                {
                    JsonData json = new JsonData();
                    json["id"] = mData.optString("id");
                    json["isRight"] = is_right;
                    iv_select.gameObject.SetActive(true);
                    lDAnswerActivity.MmultiselectSelect(json, true);
                    this.is_choice = true;
                }
                break;
        }
    }

    public override void UpdateViewWithData(object data, int index)
    {
        // Init runs before ShowData so marks and is_choice left from earlier data never carry over
        // to the new row.
        this.mData = (JsonData)data;
        Init();
        ShowData();
        lDAnswerActivity = ViewParent.GetComponentInParent<LDAnswerActivity>();
    }

    private void Init()
    {
        iv_no_select.gameObject.SetActive(true);
        iv_select.gameObject.SetActive(false);
        iv_select_error.gameObject.SetActive(false);
        iv_select_ok.gameObject.SetActive(false);
        this.is_choice = false;
        btn_bg.enabled = true;
    }

    private void ShowData()
    {
        this.is_right = mData.optInt("is_right");
        // The label joins the option tag and its text with "、", e.g. "A" and "Yes" give "A、Yes".
        tv_answer.text = mData.optString("options") + "、" + mData.optString("answer");
    }
}
