/*
 * Broadcasts its day number under BC_DAY_SELECT_MAIN_HEADER when its button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;


public class DayCell :SelbenexView {

    public Button btn_click;

    /// <summary>
    /// Sent as the broadcast payload, and nothing here assigns it.
    /// </summary>
    public int day;
	// Use this for initialization
	void Start ()
    {
        btn_click.onClick.AddListener(mCLickCellEvent);
	}

    private  void  mCLickCellEvent()
    {
        SelbenexUtil.Log("点击了="+ day +"天，发送广播刷新数据去");
        Messenger.Broadcast("BC_DAY_SELECT_MAIN_HEADER",day);
    }

}
