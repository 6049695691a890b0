/*
 * Shows a message with a forward animation and closes it by playing the same clip backward, either
 * when clicked or after five seconds with no newer message.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MsgBox : MonoBehaviour {
	public GameCtrl gameCtrl;
	public Animation Anim;
	public Text MsgContent;
	public Button SelfBtn;
	void Start(){
		SelfBtn.onClick.AddListener (CloseBox);
	}
	public void BoxOpenEnd(string str){
	}
	public void ShowText(string text){
		MsgContent.text = text;	
		Anim ["MsgBox"].speed = 1;
		Anim.Play ();
		// A negative count means no countdown is running; a new message during a countdown only
		// resets it to five seconds.
		if (leftSeconds < 0) {
			leftSeconds = 5;
			StartCoroutine (WaitToClose ());
		} else {
			leftSeconds=5;
		}
	}

	private void CloseBox(){
		Anim ["MsgBox"].speed = -1;
		// At time zero the clip is moved to its end so the reversed playback has something to run
		// through.
		if (Anim ["MsgBox"].time == 0) {
			Anim ["MsgBox"].time = Anim ["MsgBox"].length;
		}
		Anim.Play ();
	}

	private float leftSeconds=-0.1f;
	private Coroutine CloseCo;
	private IEnumerator WaitToClose(){
		while (leftSeconds >= 0) {
			leftSeconds -= Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}	
		CloseBox ();
	}
}
