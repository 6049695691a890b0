/*
 * Closes its own window when the back button is clicked.
 */
using Selbenex;
using UnityEngine;
using UnityEngine.UI;

public class OnlyBack : SelbenexView {
	public Button BackBtn;
	void Start () {
		BackBtn.onClick.AddListener (CloseMe);
	}

	void CloseMe () {
		ViewManager.inst.HideWindow (gameObject);
	}
}
