/*
 * Destroys its own GameObject one second after Start, so every spawned effect removes itself.
 */
using System.Collections;  
using UnityEngine;  
  
public class FingerEffect : MonoBehaviour {  
  
    void Start () {  
        StartCoroutine(AutoDispear());  
    }  
  
    IEnumerator AutoDispear()  
    {  
        yield return new WaitForSeconds(1);  
        Destroy(this.gameObject);  
    }  
  
}
