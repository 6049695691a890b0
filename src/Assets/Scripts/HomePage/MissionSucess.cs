/*
 * Plays a short celebration when "missonOK" is broadcast. It shows the cloned baby and render
 * target, scales the target in, resets the animator, has mBabyMessage say a random LoveStr line
 * and plays a sound. After 3.5 seconds, or on CloseBtn, it disables the button and scales the
 * target out. CloseMe then hides both objects once that tween finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenex;
using DG.Tweening;

public class MissionSucess : MonoBehaviour {

	public  Button  CloseBtn;
    public BabyMessage mBabyMessage;
    [HideInInspector]
    public Animator animator;
    [HideInInspector]
    public GameObject  BabyCloned;
    public GameObject RenderT;
    public string[] LoveStr;
    bool AlreadyExit;
    // Use this for initialization
    void Awake () {
        CloseBtn.onClick.AddListener(OnAnimationEnd);
        // Paired with RemoveListener in OnDestroy, so later broadcasts do not reach a destroyed
        // panel.
        Messenger.AddListener("missonOK",AnimationHandler);

    }
    void OnDestroy()
    {

        Messenger.RemoveListener("missonOK",AnimationHandler);
    }
    void CloseMe()
    {
        animator.StopPlayback();
        BabyCloned.SetActive(false);
        RenderT.SetActive(false);
    }
   void AnimationHandler()
    {
        if(BabyCloned!=null)
        {
            CloseBtn.interactable=true;
            CloseBtn.targetGraphic.raycastTarget=true;

            BabyCloned.SetActive(true);
            RenderT.SetActive(true);
            SelbenexTweener.BeginScaleTween(RenderT, Vector3.zero, Vector3.one, null, 0.35f, false, 0, SelbenexTweenCurves.TweenMethod.easeOutBack);
            animator.SetInteger("status",0);
            mBabyMessage.Say(LoveStr[Random.Range(0,LoveStr.Length)],null,null);
            
            BaByPlayMusic.Instance.MissionSucessPlayVoid ();

        }
        Invoke("OnAnimationEnd",3.5F);
    }
    void OnAnimationEnd()
     {  
        if(BabyCloned!=null)
        {
            CloseBtn.interactable=false;
            CloseBtn.targetGraphic.raycastTarget=false;
            CloseBaby();
        }

     }
      void CloseBaby()
     {
        SelbenexTweener.BeginScaleTween(RenderT, Vector3.one, Vector3.zero, new Callback(CloseMe), 0.35f, false, 0, SelbenexTweenCurves.TweenMethod.easeInBack);
     }



}
