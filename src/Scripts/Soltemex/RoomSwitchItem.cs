/*
 * A room button on the map: each click costs a step, broadcasts its room name and file for
 * GameCtrl.SwitchRoom, and hides the map.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomSwitchItem : MonoBehaviour {
	private Button MeBtn;
	public string RoomName;
	public string RoomFile;
	void Start ()
	{
		MeBtn = GetComponent<Button> ();
		MeBtn.onClick.AddListener (ClickMe);
	}

	void ClickMe ()
	{
		Messenger.Broadcast<string> ("clickProp","UseStep");
		Messenger.Broadcast<string,string> ("SwitchRoom",RoomName,RoomFile);
		transform.parent.gameObject.SetActive(false);
	}
}
