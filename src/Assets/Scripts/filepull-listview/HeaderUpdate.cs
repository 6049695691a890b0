/*
 * Sets the text of the first child Text component to match each pull-to-load status the base view
 * reports; any status not listed here leaves the text as it was.
 */
using UnityEngine;
using Selbenex;
using UnityEngine.UI;

public class HeaderUpdate : SelbenexPullLoadingView {
	private Text mText;

	private void Awake()
	{
		mText = GetComponentInChildren<Text>();
	}

	public override void OnNewStatus(ListViewStatus status)
	{
		switch(status)
		{
		case ListViewStatus.HeaderToNormalTransition:
		mText.text = "加载成功";
		break;
		case ListViewStatus.WaitFooterLoading:
		case ListViewStatus.WaitHeaderLoading:
		mText.text = "拼命加载中...";
		break;
		case ListViewStatus.Normal:
		mText.text = "继续拉动刷新数据";
		break;
		case ListViewStatus.FooterToNormalTransition:
		mText.text = "拼命加载中";
		break;
		}
	}
}
