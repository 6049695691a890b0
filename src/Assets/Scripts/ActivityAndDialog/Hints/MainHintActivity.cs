/*
 * Hint dialog whose OK button slides it out to the bottom and then caches the running app version
 * under the key "key_get_is_hint".
 */
using Selbenex;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每次更新都要弹出是否需要引导图的dialog
/// </summary>
public class MainHintActivity : SelbenexView {
	public Button btn_ok;

	void Start () {
		btn_ok.onClick.AddListener(mClickOkEvent);
	}
	void mClickOkEvent(){
		ViewManager.inst.HideWindow (gameObject, null, Transition.PushOutToBottom, null, true, true);
		RalraRix.StorageCacheData("key_get_is_hint", Application.version);
	}
}
