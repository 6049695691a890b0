/*
 * Shows a child account's code. The copy button asks the native layer to put the code on the
 * clipboard and registers a callback under the id that call returns. The callback toasts and
 * unregisters itself, and OnDestroy unregisters it if a copy is still pending.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Selbenex;

public class ChildAccountCell : SelbenexCachedListViewItem
{
	public Text mCodeNumber;

	public Button btn_copy;

	private string mClipboardManagerId;

	private LitJson.JsonData mData;

	private void Start()
	{
		this.btn_copy.onClick.AddListener(new UnityAction(this.mClickCopyEvent));
	}

	private void OnDestroy()
	{
		if (!string.IsNullOrEmpty(this.mClipboardManagerId) && Messenger.eventTable.ContainsKey(this.mClipboardManagerId))
		{
			SelbenexNativeManager.inst.UnregisterOperationCallback(this.mClipboardManagerId, new Callback<string, string>(this.mClipboardManagerIdSuccess));
		}
	}

	private void mClickCopyEvent()
	{
		if (this.mData != null && !string.IsNullOrEmpty(this.mData.optString("code")))
		{
			// The "1" is passed through as-is. Each tap replaces the stored id with a new one.
			this.mClipboardManagerId = SelbenexNativeManager.inst.ClipboardManager("1", this.mData.optString("code"));
			SelbenexNativeManager.inst.RegisterOperationCallback(this.mClipboardManagerId, new Callback<string, string>(this.mClipboardManagerIdSuccess));
		}
	}

	private void mClipboardManagerIdSuccess(string resultStatus, string resultData)
	{
		// The toast shows whatever resultStatus is.
		ViewManager.inst.ShowToast("复制成功~");
		SelbenexNativeManager.inst.UnregisterOperationCallback(this.mClipboardManagerId, new Callback<string, string>(this.mClipboardManagerIdSuccess));
	}

	public override void UpdateViewWithData(object data, int index)
	{
		if (data != null)
		{
			this.mData = (LitJson.JsonData)data;
			this.mCodeNumber.text = "账号： " + this.mData.optString("code");
		}
	}
}
