/*
 * Bottom button bar: the close button slides the assigned window out to the bottom, and the home
 * button returns to the main UI.
 */
using Selbenex;
using UnityEngine;
using UnityEngine.UI;

public class BottomBut : MonoBehaviour {

	public GameObject window;
	public Button closeBtn;
	public Button homeBtn;

	public void Awake(){
		closeBtn.onClick.AddListener (OnClickClose);
		homeBtn.onClick.AddListener (mClickHomeEvent);
	}

	private void OnClickClose(){
		ViewManager.inst.HideWindow (window,null,Transition.PushOutToBottom,null,true,true);
	}
	void mClickHomeEvent(){
		RalraRix.BackToMainUi ();
	}
}
