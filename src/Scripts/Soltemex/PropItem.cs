/*
 * Handles clicks on a room prop. Every click broadcasts a step use and the click position. Then,
 * depending on propType, it reveals the open view, sends its caption text to be shown, or sends
 * Win when the target is hidden here. InitProp randomises the starting look, InitDynamicProp
 * attaches a prefab picked by name from the loaded props, and RecoverProp puts views and flags
 * back for the next round.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class PropItem : MonoBehaviour,IPointerClickHandler {
	public PropType propType;
	public Image NormalView;
	public Image OpenView;
	public Image BabyHereView;
	public GameObject BabyObj;
	[HideInInspector]
	public bool IsClicked;
	/// <summary>
	/// Marks the prop hiding the target: opening it sends Win. RecoverProp clears it.
	/// </summary>
	[HideInInspector]
	public bool IsHiddenHere;
	public string CapionStr;
	void SendMsg(string str){
		Messenger.Broadcast<string> ("clickProp",str);
	}
	#region IPointerClickHandler implementation
	public void OnPointerClick (PointerEventData eventData)
	{
		// The step and click effect are sent before the IsClicked check, so clicking an already
		// opened prop still costs a step.
		SendMsg ("UseStep");
		Messenger.Broadcast<Vector2> ("ClickCapion",eventData.position);
		// Hidden-type props set IsClicked when opened, which blocks further reveals and repeated
		// Win messages until RecoverProp.
		if (IsClicked) {
			return;
		}
		switch (propType) {
		case PropType.DynamicCapion:			
			if (!string.IsNullOrEmpty (CapionStr)) {
					SendMsg (CapionStr);
			}
			break;
		case PropType.StaticCapion:			
			if (IsClicked) {
				NormalView.gameObject.SetActive (true);
				OpenView.gameObject.SetActive (false);
			} else {
				NormalView.gameObject.SetActive (false);
				OpenView.gameObject.SetActive (true);
			}
			if (!string.IsNullOrEmpty (CapionStr)) {
					SendMsg (CapionStr);
			}
			break;

		case PropType.CoverCapion:
				if (!string.IsNullOrEmpty(CapionStr)) {
					SendMsg(CapionStr);
			}			
			break;
		case PropType.HiddenCover://隐藏盖子
			OpenView.gameObject.SetActive(true);
			IsClicked=true;
			if(IsHiddenHere){
					SendMsg ("Win");
			}
			break;
		case PropType.HiddenSwitcher://隐藏开关
			NormalView.gameObject.SetActive(false);
			OpenView.gameObject.SetActive(true);
			IsClicked=true;
			if(IsHiddenHere){
					SendMsg ("Win");
			}
			break;
		case PropType.HiddenTristate://隐藏带图片或者是彩蛋的东西
			if(OpenView!=null){
				OpenView.gameObject.SetActive(true);
			}
			IsClicked=true;
			if(IsHiddenHere){
					SendMsg ("Win");
			}
			break;
		}
	}
	#endregion
	void Start () {	
	}
		
	public void InitProp(bool isHiddenRoom){
		switch (propType) {					
			case PropType.CoverCapion:
			case PropType.StaticCapion:
			// A float in [0,10) must exceed 3 in the hidden room (about 70% chance) or 7 elsewhere
			// (about 30%) for the prop to start open.
			if (UnityEngine.Random.Range(0f,10f)>(isHiddenRoom?3f:7f)) {
				if(NormalView!=null){
					NormalView.gameObject.SetActive(false);
				}
				OpenView.gameObject.SetActive(true);
			}
				break;
			case PropType.HiddenTristate:
				if(IsHiddenHere){
					BabyHereView.gameObject.SetActive(true);
				}
				break;
		}
	
	}
	/// <summary>
	/// Finds the prop whose name equals path and adds an instance of it as a child at the origin.
	/// If none matches, it logs and returns with CapionStr already set.
	/// </summary>
	public void InitDynamicProp(string roomname,string path,GameObject[] props){		
		if (propType == PropType.DynamicCapion) {
			CapionStr = "这应该是"+roomname+ "的东西！";
		}
		GameObject tempmem = null;
		for (int a = 0; a < props.Length; a++) {
			if (props [a].name == path) {
				tempmem = props [a];
				break;
			}
		}
		if (null == tempmem) {
			Debug.LogError("Propsmem里面 没有找到道具：  "+path);
			return;
		}
		GameObject temp =Instantiate(tempmem);
		var rt =temp.transform as RectTransform;
		rt.SetParent(transform);
		rt.localScale = Vector3.one;
		rt.anchoredPosition = Vector2.zero;
		// Moves this prop to the end of its siblings so it draws above them.
		transform.SetAsLastSibling ();
	}
	public void RecoverProp(){
		switch (propType) {
		case PropType.DynamicCapion:
			// Destroys the first child, the instance added by InitDynamicProp.
			if(transform.childCount>0){
				Destroy(transform.GetChild(0).gameObject);
			}
			break;
		case PropType.StaticCapion:
			case PropType.CoverCapion:
			case PropType.HiddenSwitcher:
			case PropType.HiddenCover:
				if(NormalView!=null){
					NormalView.gameObject.SetActive(true);
				}
				OpenView.gameObject.SetActive(false);
				break;
			case PropType.HiddenTristate:
				NormalView.gameObject.SetActive(true);
				BabyHereView.gameObject.SetActive(false);
				break;
				
		}
		IsHiddenHere=false;
		IsClicked = false;
	}
}
