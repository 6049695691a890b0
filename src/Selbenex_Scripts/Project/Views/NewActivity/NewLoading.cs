/*
 * Animates a loading label by recolouring its five characters on a timer, using rich-text color
 * tags. Three shades move one position along the text on each tick, and five frames make up a full
 * cycle.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using LitJson;

/// <summary>
/// Add the script to the GameObject of the prefab that needs to display.
/// </summary>
public class NewLoading : MonoBehaviour {
	
	public Button mBackButton;
    public Text txt;

    /// <summary>
    /// Selects the current frame and always stays between 0 and 4.
    /// </summary>
    private int index;

	public NewLoading () {
	}
	
	void Start () {
        // Calls UpdateTxt by its method name at once, then every 0.15 seconds, for as long as the
        // component is enabled.
        InvokeRepeating("UpdateTxt", 0, 0.15f);
	}

	private void AddListenerBut()
	{
		mBackButton.onClick.AddListener (destroyGameObject);
	}
	private void destroyGameObject()
	{
		SelbenexUtil.DetachFromParent (this.gameObject);
	} 

    /// <summary>
    /// The index is advanced before drawing, so the first tick shows frame 1. The order of frames
    /// is 1, 2, 3, 4, 0, and a full loop takes 0.75 seconds.
    /// </summary>
    private void UpdateTxt() {
        index++;
        if (index == 5) {
            index = 0;
        }
        if (index == 0) {
            txt.text = "<color='#FFBACF'>努</color><color='#FF8FB1'>力</color><color='#FF6C99'>加</color><color='#FF8FB1'>载</color><color='#FFBACF'>中</color>";
        } else if (index == 1) {
            txt.text = "<color='#FFBACF'>努</color><color='#FFBACF'>力</color><color='#FF8FB1'>加</color><color='#FF6C99'>载</color><color='#FF8FB1'>中</color>";
        } else if (index == 2) {
            txt.text = "<color='#FF8FB1'>努</color><color='#FFBACF'>力</color><color='#FFBACF'>加</color><color='#FF8FB1'>载</color><color='#FF6C99'>中</color>";
        } else if (index == 3) {
            txt.text = "<color='#FF6C99'>努</color><color='#FF8FB1'>力</color><color='#FFBACF'>加</color><color='#FFBACF'>载</color><color='#FF8FB1'>中</color>";
        } else if (index == 4) {
            txt.text = "<color='#FF8FB1'>努</color><color='#FF6C99'>力</color><color='#FF8FB1'>加</color><color='#FFBACF'>载</color><color='#FFBACF'>中</color>";
        }
    }
}
