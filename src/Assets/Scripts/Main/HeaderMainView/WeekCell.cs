/*
 * Shows a week label from JsonData and, on click, broadcasts that week under
 * BC_WEEK_SELECT_MAIN_HEADER.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;

public class WeekCell : SelbenexView
{

    public Button btn_click;
    public Text tv_week;

    private LitJson.JsonData mData;

    public Image iv_bg;


    // Use this for initialization
    void Start()
    {
        btn_click.onClick.AddListener(mCLickCellEvent);
    }

    private void mCLickCellEvent()
    {
        SelbenexUtil.Log("点击了=" + mData.optString("week") + "周，发送广播刷新数据去");
        // A missing week is sent as 0.
        Messenger.Broadcast("BC_WEEK_SELECT_MAIN_HEADER", mData.optInt("week", 0));
    }






    public void setDataShow(LitJson.JsonData data)
    {
        // Null input is ignored, so the previous data and display stay.
        if (data == null)
            return;
        mData = data;

        tv_week.text = mData.optString("week") + "周";

        // A missing or empty isSelect counts as selected, the same as "1"; any other value makes
        // the background fully transparent.
        if (string.IsNullOrEmpty(mData.optString("isSelect"))||"1".Equals(mData.optString("isSelect")))
        {
            SelbenexUtil.Log("这是选中的==============="+ mData.optString("week")+"周");
            iv_bg.color = new Color32(255, 255, 255, 255);
        }
        else
        {
            iv_bg.color = new Color32(255, 255, 255, 0);
        }
    }

}
