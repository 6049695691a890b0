/*
 * Due-date form. commitData checks that the input parses with DateTime.Parse and, if it does,
 * posts editUser with the raw input string along with the user id and token. On success it stores
 * the input field's text in the user info and hides the window. A parse failure shows a dialog and
 * sends nothing.
 */
using System;
using Selbenex;
using UnityEngine;
using UnityEngine.UI;

using LitJson;
using DG.Tweening;

public class SetDueDate : SelbenexView , ISelbenexHttpReciever
{
	public Button btnCommit;
	public InputField mInput;

	private SelbenexHttpRequest mRequest;

    void Awake()
    {
		btnCommit.onClick.AddListener ( commitData ) ;
		mRequest = gameObject.AddComponent<SelbenexHttpRequest>();
		mRequest.SetReciever ( this ) ;
	}

	private void commitData ()
	{
		string date = mInput.text ;
		
		try
		{
			// The parsed value is discarded; this call only validates the input and uses the
			// current culture's date formats.
			DateTime.Parse(date);
			RequestEditUserDueDate ( date ) ;
		}
		catch (Exception)
		{
			ViewManager.inst.ShowDialog("请输入正确的时间格式");
		}
	}

	private void RequestEditUserDueDate (string dueDate)
	{
		JsonData data = new JsonData();
		data["userid"] = MireDex.userInfo.getUid();
		data["token"] = MireDex.userInfo.getToken();
		// Sends the text as typed, not a normalised date.
		data["due_date"] = dueDate;
		mRequest.RequestUrlByPost("/webservice/editUser", data, "1") ;
	}

	#region implemented abstract members of SelbenexBaseReciever

	public void OnRequestEnd (string url)
	{
	}

	public void OnRequestError (string url, string status, string msg)
	{
		RalraRix.HandleError(status,msg) ;
	}

	public void OnRequestStart (string url)
	{
	}

	public void OnRequestSuccess (string url, LitJson.JsonData data)
	{
		if (url.Equals("/webservice/editUser"))
		{
			// Reads the input field again when the response arrives, so text edited while the
			// request was in flight gets stored instead of what was sent.
			MireDex.userInfo.setDue_date(mInput.text);
			ViewManager.inst.HideWindow(gameObject);
		}
	}

	#endregion
}
