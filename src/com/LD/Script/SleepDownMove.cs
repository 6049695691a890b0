/*
 * One of three bedtime props, numbered 0, 1 or 2 by its first child's label. Drags and releases
 * are handled only while that number equals SleepBabyDevelop.sleepProgress. A drop near the baby
 * shows the matching prop on the model, sets the Animator's status and advances sleepProgress, so
 * the props take turns in the order 0, 1, 2. A handled release snaps the item back to its start
 * position.
 */
using DG.Tweening;
using Selbenex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SleepDownMove : SelbenexView, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public LDBaby baby;
    public SleepBabyDevelop sleepBabyDevelop;
    public Vector3 postion;
    public Vector3 next;
    public Vector3 start;
    public Animator animator;
    string animationType;

    void Start()
    {
        animationType = transform.gameObject.transform.GetChild(0).GetComponent<Text>().text;
        postion = baby.transform.position;
        next = postion;
        start = transform.localPosition;
    }

    //当鼠标按下时
    public void OnPointerDown(PointerEventData eventData)
    {
        // Cached before the progress check, so the Animator is resolved on any press, even by an
        // item whose turn it is not.
        if (animator == null)
        {
            animator = baby.babyTransform.gameObject.GetComponent<Animator>();
        }
        SelbenexUtil.Log(start + "按下===========================================moveY==== " + start);
        int animationName = int.Parse(animationType);
        if (animationName != this.sleepBabyDevelop.sleepProgress)
            return;
        switch (animationName)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
        }
    }

    //当鼠标抬起时
    public void OnPointerUp(PointerEventData eventData)
    {
        // An out-of-turn release returns before the snap-back. Since OnDrag is gated the same way,
        // the item normally has not moved, but if sleepProgress changes mid-drag it stays where it
        // was dropped.
        if (int.Parse(animationType) != this.sleepBabyDevelop.sleepProgress)
            return;
        int animationName = int.Parse(animationType);
        SelbenexUtil.Log(transform.localPosition + "抬起---------------------------" + eventData.position);
        // Hit box with exclusive bounds: y within 300 of the baby and x within 200. With the baby
        // at (500, 500), a drop at (680, 220) hits, while one at (710, 500) misses on x.
        if (transform.position.y < postion.y + 300)
        {
            if (transform.position.y > postion.y - 300)
            {
                if (transform.position.x < postion.x + 200)
                {
                    if (transform.position.x > postion.x - 200)
                    {
                        SelbenexUtil.Log(transform.position + "宝宝获取到道具了，播放动画--------------------------");
                        switch (animationName)
                        {
                            case 0:
                                baby.SetModelIsShow(true, false);
                                break;
                            case 1:
                                // Bear and MusicPlayer are set by SleepBabyDevelop.GetAnimator.
                                // Before it has run they are null, and this line throws.
                                if (!this.sleepBabyDevelop.Bear.gameObject.active)
                                {
                                    this.sleepBabyDevelop.Bear.gameObject.SetActive(true);
                                }
                                break;
                            case 2:
                                if (!this.sleepBabyDevelop.MusicPlayer.gameObject.active)
                                {
                                    this.sleepBabyDevelop.MusicPlayer.gameObject.SetActive(true);
                                }
                                break;
                        }
                        // Runs after the prop is shown and moves sleepProgress on, which hands the
                        // turn to the next item.
                        JudgeAnimation();
                    }
                    else
                    {
                    }
                }
            }
            else
            {
            }
        }
        this.transform.localPosition = start;
    }

    //当鼠标拖动来中
    public void OnDrag(PointerEventData eventData)
    {
        if (int.Parse(animationType) != this.sleepBabyDevelop.sleepProgress)
            return;
        next.x = eventData.position.x;
        next.y = eventData.position.y;
        this.transform.position = next;
    }

    void JudgeAnimation()
    {
        switch (int.Parse(animationType))
        {
            case 0:
                // Progress 1 makes the bear item the active one. A message with next 3 can also
                // reach this step.
                animator.SetInteger("status", 3);
                this.sleepBabyDevelop.sleepProgress = 1;
                break;
            case 1:
                this.baby.SetModelIsShow(false, false);
                animator.SetInteger("status", 4);
                this.sleepBabyDevelop.sleepProgress = 2;
                break;
            case 2:
                // A value of 3 matches no item and makes SleepBabyDevelop ignore further step
                // messages.
                this.sleepBabyDevelop.sleepProgress = 3;
                this.sleepBabyDevelop.mBabyMessage.Say("宝宝睡觉觉了，你也早点睡哦！");
                break;
        }
    }
}
