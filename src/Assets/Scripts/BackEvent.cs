/*
 * Sends each pointer click on this object to gameCtrl, which shows a click effect there.
 */
using UnityEngine;  
using UnityEngine.EventSystems;  
public class BackEvent : MonoBehaviour, IPointerClickHandler{
	public GameCtrl gameCtrl;

	private int ClickCount;

	public void OnPointerClick(PointerEventData eventData){
		gameCtrl.ShowClickEffect(eventData.position);
	}
}
