using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

/// <summary>
/// Add the script to the GameObject of the prefab that needs to display.
/// </summary>
public class PushHintActivity : SelbenexView {
	
	public Button btn_close;
	public Toggle tg;
    public Image iv_hint;
	

	public PushHintActivity () {
		
	}
	
	void Start () {
		btn_close.onClick.AddListener (mClickCloseEvent);
	}

	private void mClickCloseEvent()
	{
		ViewManager.inst.HideWindow (this.gameObject);
        if (tg.isOn)
        {
            RalraRix.StorageCacheData("KEY_PUSH_HINT_STORE", "true");
        }
	}
}
