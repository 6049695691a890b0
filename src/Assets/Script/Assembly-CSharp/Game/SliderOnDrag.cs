/*
 * Logs "OnDrag" as an error for each drag event it receives.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SliderOnDrag : MonoBehaviour, IDragHandler
{

    public void OnDrag(PointerEventData eventData)
    {
        Debug.LogError("OnDrag");
    }

	void Start () {
	
	}
	
	void Update () {
	
	}
}
