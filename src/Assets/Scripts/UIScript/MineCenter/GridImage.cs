/*
 * Caches its own RectTransform in Awake and carries an end flag that other code sets.
 */
using UnityEngine;

public class GridImage : MonoBehaviour {
    [HideInInspector]
    public RectTransform imageTrans;
    [HideInInspector]
    public bool isEnd;
    void Awake(){
        imageTrans = this.transform as RectTransform;
    }
    
}
