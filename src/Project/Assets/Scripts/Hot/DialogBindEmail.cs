/*
 * Runs the email-binding dialog. An empty input shows one toast and an address that
 * SelbenexUtil.IsEmail rejects shows another; only a valid address is posted to bindEmail along
 * with the user id and token. A loading indicator covers the time between request start and end.
 * On success a confirmation dialog appears and the dialog closes itself.
 */
using System;
using Selbenex;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class DialogBindEmail : SelbenexView , ISelbenexHttpReciever
{
	public InputField et_img ;
	public Button btn_bind ,btn_back ;
	private SelbenexHttpRequest mRequest ;
	
    void Start()
    {
    	mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
    	mRequest.SetReciever ( this ) ;
    	
		btn_bind.onClick.AddListener ( mCLickBindEvent );
		btn_back.onClick.AddListener ( mCLickBackEvent );

	}

	private void mCLickBackEvent ()
	{
		ViewManager.inst.HideMaskWindow(gameObject) ;
	}

	private void mCLickBindEvent ()
	{
		if ( string.IsNullOrEmpty (et_img.text) )
		{
			ViewManager.inst.ShowToast("请输入邮箱");
			return ;
		}
		
		if (SelbenexUtil.IsEmail(et_img.text))
		{
			SelbenexUtil.Log("输入邮箱完毕 ===== "+et_img.text);
			JsonData _data = new JsonData();
			_data["userid"] = MireDex.userInfo.getUid();
			_data["token"] = MireDex.userInfo.getToken();
			_data["email"] = et_img.text;
	        mRequest.RequestUrlByPost ( "/webservice/bindEmail" , _data , "1") ;
		}
		else
		{
			ViewManager.inst.ShowToast( "邮箱输入错误，请重新输入" );
		}
	}

	#region implemented abstract members of SelbenexBaseReciever

	public void OnRequestError (string url, string status, string msg)
	{
		RalraRix.HandleError(status,msg) ;
	}

	public void OnRequestSuccess (string url, LitJson.JsonData data)
	{
		if ("/webservice/bindEmail".Equals(url))
		{
			SelbenexUtil.Log("绑定成功");
			ViewManager.inst.ShowDialog("操作成功，请尽快登录您的邮箱激活");
			// Closes through the same path as the back button.
			mCLickBackEvent() ;
		}
	}

	public void OnRequestStart (string url)
	{
		// OnRequestStart and OnRequestEnd bracket each request, so the loading indicator is shown
		// and hidden in pairs.
		ViewManager.inst.ShowLoading();
	}

	public void OnRequestEnd (string url)
	{
		ViewManager.inst.HideLoading();
	}
	#endregion
}
