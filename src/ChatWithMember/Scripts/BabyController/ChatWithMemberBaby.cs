/*
 * Loads the interactive baby prefab asynchronously and exposes its "Baby" child, Animator and
 * starting rotation to other views. The RawImage on this object stays fully transparent until
 * loading ends. Callers must wait for babyTransform to become non-null, as ChatWithMember does.
 */
using Selbenex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChatWithMemberBaby : SelbenexMonobehaviour
{

    [HideInInspector]
    public GameObject babyInstance;
    [HideInInspector]
    public Transform babyTransform;
    [HideInInspector]
    public Animator babyAnimator;
    [HideInInspector]
    public Vector3 rawEulerAngles;
    //Render
    RawImage BabyRenderTexture;

    void Awake () {
        this.BabyRenderTexture = GetComponent<RawImage>();
        BabyRenderTexture.color = new Color(1,1,1,0);
	}
	
	void Start ()
    {
        StartCoroutine(LoadInteractiveBaby());
    }

    IEnumerator LoadInteractiveBaby()
    {
        ResourceRequest rr = Resources.LoadAsync("MHuDongBaby/Prefabs/DevelopMainBaby");
        while (!rr.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        babyInstance = Instantiate(rr.asset) as GameObject;
        yield return new WaitForEndOfFrame();
        babyTransform = babyInstance.transform.Find("Baby");
        yield return new WaitForEndOfFrame();
        babyAnimator = babyTransform.gameObject.GetComponent<Animator>() as Animator;
        yield return new WaitForEndOfFrame();
        rawEulerAngles = babyTransform.localRotation.eulerAngles;
        // The image becomes visible only after all the references above are set.
        BabyRenderTexture.color = Color.white;
    }

    public void setBabyIsVisual(bool isVisual)
    {
        // Calls made before loading finishes do nothing.
        if(babyTransform != null)
        {
            babyTransform.gameObject.SetActive(isVisual);
        }
    }

    void OnDestroy()
    {
        Destroy(babyInstance);
    }
}
