/*
 * Binds one question row from a JSON record and opens the question's detail screen on tap. The tap
 * sends the record's id plus a mode string chosen from who asked, the question's type and the
 * user's registration type.
 */
using Selbenex;
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class ExpertsAnswerCell : SelbenexCachedListViewItem {
	public Text title_text;
	public Text answer_cnt;
	public Text time_str;
	public Button mContentBut;
	private JsonData mData;
    private void Awake()
    {
        mContentBut.onClick.AddListener(OnClickContent);
    }

    public override void UpdateViewWithData(object data, int index)
	{
		// The cached list reuses cells, so mData is replaced on each bind and a later tap uses the
		// most recently bound record.
		mData = data as JsonData;
		title_text.text = mData.optString("title");
        // The count is wrapped in the bracket text; for example, answer_cnt 3 shows 【3个回答】.
        answer_cnt.text = "【"+mData.optString("answer_cnt") + "个回答】";
        time_str.text = mData.optString("time_str");
    }

    private void OnClickContent()
    {
        if (RalraRix.JudgeLogin(false))
        {
            // The asker's own question is checked first; only other users' questions reach the
            // type and reg_type checks.
            if (MireDex.userInfo.getUid().Equals(mData.optString("member_id")))
            {
                SelbenexNativeManager.inst.PushToExpertsAnswerContent(mData.optString("id"), "zhuiwen");
            }
            else if (mData.optString("type").Equals("2"))
            {
                // For type "2" questions, reg_type "2" or "8" gets "huida" and every other
                // reg_type gets "yingcang"; questions of any other type get "huida".
                if (MireDex.userInfo.getReg_type() == "2" || MireDex.userInfo.getReg_type() == "8")
                {
                    SelbenexNativeManager.inst.PushToExpertsAnswerContent(mData.optString("id"), "huida");
                }
                else {
                    SelbenexNativeManager.inst.PushToExpertsAnswerContent(mData.optString("id"), "yingcang");
                }
            }
            else
            {
                SelbenexNativeManager.inst.PushToExpertsAnswerContent(mData.optString("id"),"huida");
            }
        }
        
    }
}
