/*
 * Lets a UI item be dragged onto a 3D baby and, for the type 2 interaction, drives a three-stage
 * bathing sequence held in takeAShowerBabyDevelop.xizaoProgress. Each item reads its own stage
 * number from the text of its first child. Pressing it either replays the prompt for the stage
 * currently expected or starts the progress display, dragging moves it to the pointer and scrubs
 * an overlay's alpha, and releasing near the baby hands off to JudgeAnimation. The shared
 * xizaoProgress value decides which item may act, and finishing a stage writes the next stage
 * before JudgeAnimation so the completion branch is taken. The item snaps back to its starting
 * spot on every release.
 */
using Selbenex;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DownMove : SelbenexView, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public LDBaby baby;

    //1.喂奶 2.洗澡 3.抱抱 4.哄睡 5.换尿布 6.哄哭
    public int type;
    public TakeAShowerBabyDevelop takeAShowerBabyDevelop;
    public HugBabyDevelop hugBabyDevelop;
    public FoodBabyDevelop foodBabyDevelop;
    public CryingBabyDevelop CryingBabyDevelop;
    public SleepBabyDevelop sleepBabyDevelop;
    public ShiftBabyDevelop shiftBabyDevelop;
    /// <summary>
    /// World position of the baby, captured once in Start; the drag-scrub band and the release hit
    /// box are measured from it, so they don't follow the baby if it moves later.
    /// </summary>
    public Vector3 postion;
    /// <summary>
    /// Reused target for OnDrag; it starts as postion, so its z stays the baby's z while x and y
    /// are overwritten with the pointer position.
    /// </summary>
    public Vector3 next;
    /// <summary>
    /// Local position at Start, restored after every release and when a stage completes.
    /// </summary>
    public Vector3 start;
    public Animator animator;
    /// <summary>
    /// Text of the first child, parsed with int.Parse wherever it is used, so it must be an integer
    /// or the handler throws FormatException; 0, 1 and 2 select the soap, nozzle and towel branches
    /// below.
    /// </summary>
    private string animationType;
    // Use this for initialization
    void Start()
    {
        // Requires child 0 to carry a Text component; its label, not the type field, selects this
        // item's stage.
        animationType = gameObject.transform.GetChild(0).GetComponent<Text>().text;
        postion = baby.transform.position;
        next = postion;
        start = transform.localPosition;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // babyTransform exists only after LDBaby finishes its asynchronous load, so the Animator
        // is fetched on the first press rather than in Start, and a press needs that load to have
        // completed.
        if (animator == null)
        {
            animator = baby.babyTransform.gameObject.GetComponent<Animator>();
        }
        SelbenexUtil.Log(start+"按下===========================================moveY==== "+ start);
        int aniamtionType = int.Parse(animationType);
        // A press on an item that is out of turn doesn't act; it re-highlights the button and
        // prompt for the stage xizaoProgress expects, e.g. pressing the towel (2) while progress
        // is 0 points at the soap.
        if (aniamtionType != takeAShowerBabyDevelop.xizaoProgress)
        {
            switch (takeAShowerBabyDevelop.xizaoProgress)
            {
                case 0:
                        takeAShowerBabyDevelop.startAnimation(takeAShowerBabyDevelop.btn_soap.gameObject);
                        takeAShowerBabyDevelop.PromptSoapOrTower(takeAShowerBabyDevelop.iv_prompt_soap.gameObject);
                    break;
                case 1:
                    takeAShowerBabyDevelop.startAnimation(takeAShowerBabyDevelop.btn_Nozzle.gameObject);
                    takeAShowerBabyDevelop.PromptNozzle(takeAShowerBabyDevelop.iv_prompt_nozzle.gameObject);
                    break;
                case 2:
                        takeAShowerBabyDevelop.startAnimation(takeAShowerBabyDevelop.btn_Towel.gameObject);
                        takeAShowerBabyDevelop.PromptSoapOrTower(takeAShowerBabyDevelop.iv_prompt_tower.gameObject);                  
                    break;
            }
        }
        else {
            switch (aniamtionType)
            {
                case 0:
                    // Progress for the soap stage is the overlay's alpha itself, so it resumes
                    // where an earlier drag left it.
                    takeAShowerBabyDevelop.SetProgress(takeAShowerBabyDevelop.iv_paopao.color.a);
                    takeAShowerBabyDevelop.OperationProgressAnimation(true);
                    // The check avoids setting the bool again; this class turns it on here and
                    // never resets it.
                    if (animator.GetBool("isXizao") == false)
                    {
                        animator.SetBool("isXizao", true);
                    }
                    break;
                case 2:
                    // The towel stage counts the overlay alpha down, so progress is 1 minus it:
                    // alpha 0.25 shows as 0.75. The nozzle (1) has no press action.
                    takeAShowerBabyDevelop.SetProgress(1-takeAShowerBabyDevelop.iv_water_mengban.color.a);
                    takeAShowerBabyDevelop.OperationProgressAnimation(true);
                    break;
            }
        }
           
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        SelbenexUtil.Log(transform.localPosition + "抬起---------------------------"+eventData.position);
        // Release hit box around postion: x within 200 either side, y from 100 below to 300 above,
        // all exclusive. With the baby at (500, 400), a release at (600, 650) hits and one at
        // (750, 400) misses.
        if (transform.position.y < postion.y + 300 && transform.position.y > postion.y - 100 && transform.position.x < postion.x + 200 && transform.position.x > postion.x - 200)
        { 
            if (transform.position.x < postion.x + 200)
            {
                if (transform.position.x > postion.x - 200)
                {
                    SelbenexUtil.Log(transform.position + "宝宝获取到道具了，播放动画--------------------------");
                    JudgeAnimation();
                }
            }
        }
        else {
            // A miss stops the progress display for every item except the nozzle, whose press
            // never started it.
            if (int.Parse(animationType) !=1)
            {
                takeAShowerBabyDevelop.OperationProgressAnimation(false);
            }
        }
        // The reset runs on hit and miss alike, so the item never stays where it was dropped.
        transform.localPosition = start;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Stage scrubbing applies only to type 2; other types just follow the pointer.
        if (type == 2)
        {
            switch (int.Parse(animationType))
            {
                case 0:
                    // Returning here skips the move at the end, so an item that is out of turn
                    // can't be dragged at all.
                    if (takeAShowerBabyDevelop.xizaoProgress != 0)
                    {
                        return;
                    }
                    // Rubbing counts only inside a band from 300 below to 200 above postion.y, and
                    // only for mostly horizontal movement (|dx| > |dy|), so a vertical drag
                    // carries the item without scrubbing.
                    if (transform.position.y < postion.y + 200)
                    {
                        if (transform.position.y > postion.y - 300)
                        {
                            if (Math.Abs(eventData.delta.x) > Math.Abs(eventData.delta.y))
                            {
                                // Completion is checked before adding, so the first event that
                                // sees alpha at or above 1 ends the stage. Progress is set to 1
                                // before JudgeAnimation, which then takes its SoapAnimation
                                // branch.
                                if (takeAShowerBabyDevelop.iv_paopao.color.a >= 1)
                                {
                                    takeAShowerBabyDevelop.xizaoProgress = 1;
                                    transform.localPosition = start;
                                    JudgeAnimation();
                                    return;
                                }
                                // Each horizontal pixel adds 0.0005 alpha: a 40-pixel rub adds
                                // 0.02, and filling from 0 takes about 2000 pixels of horizontal
                                // movement.
                                takeAShowerBabyDevelop.iv_paopao.color = new Color(takeAShowerBabyDevelop.iv_paopao.color.r, takeAShowerBabyDevelop.iv_paopao.color.g, takeAShowerBabyDevelop.iv_paopao.color.b, takeAShowerBabyDevelop.iv_paopao.color.a + (Math.Abs(eventData.delta.x) * 0.0005f));
                                takeAShowerBabyDevelop.SetProgress(takeAShowerBabyDevelop.iv_paopao.color.a);
                            }
                        }
                    }
                    break;
                case 1:
                    // The nozzle item moves only while progress is 1; its effect comes on release
                    // through JudgeAnimation.
                    if (takeAShowerBabyDevelop.xizaoProgress != 1)
                    {
                        return;
                    }
                    break;
                case 2:
                    if (takeAShowerBabyDevelop.xizaoProgress != 2)
                    {
                        return;
                    }
                    if (transform.position.y < postion.y + 200)
                    {
                        if (transform.position.y > postion.y - 300)
                        {
                            if (Math.Abs(eventData.delta.x) > Math.Abs(eventData.delta.y))
                            {
                                SelbenexUtil.Log(takeAShowerBabyDevelop.iv_water_mengban.color.a + "==============毛巾==2");
                                // At alpha 0 or below the towel stage ends: progress returns to 0
                                // first, so JudgeAnimation takes its TowerAnimation branch.
                                if (takeAShowerBabyDevelop.iv_water_mengban.color.a <= 0)
                                {
                                    takeAShowerBabyDevelop.xizaoProgress = 0;
                                    transform.localPosition = start;
                                    JudgeAnimation();
                                    return;
                                }
                                // The towel removes 0.0003 alpha per horizontal pixel, so clearing
                                // a fully opaque overlay takes about 3333 pixels.
                                takeAShowerBabyDevelop.iv_water_mengban.color = new Color(takeAShowerBabyDevelop.iv_water_mengban.color.r, takeAShowerBabyDevelop.iv_water_mengban.color.g, takeAShowerBabyDevelop.iv_water_mengban.color.b, takeAShowerBabyDevelop.iv_water_mengban.color.a - (Math.Abs(eventData.delta.x) * 0.0003f));
                                takeAShowerBabyDevelop.SetProgress(1 - takeAShowerBabyDevelop.iv_water_mengban.color.a);
                            }
                        }
                    }
                    break;
            }
        }
        // Pointer screen coordinates are written into the world position, with z kept from next.
        next.x = eventData.position.x;
        next.y = eventData.position.y;
        transform.position = next;
    }

    private void JudgeAnimation()
    {
        // Only type 2 does any work; every other type falls through.
        switch (type)
        {
            case 1:
                break;
            case 2:
                TakeAShowerAnimation(int.Parse(animationType));
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:

                break;
            case 6:
                break;
            default:
                break;
        }
    }

    
    /// <summary>
    /// The parameter shadows the string field and holds the parsed label. Soap and towel choose by
    /// progress: the value left by a finished scrub plays the finish animation, while the item's
    /// own unfinished stage re-highlights its button and stops the progress display. The nozzle
    /// plays NozzleAnimation whatever the progress.
    /// </summary>
    private void TakeAShowerAnimation(int animationType) {
        switch (animationType)
        {
            case 1:
                takeAShowerBabyDevelop.NozzleAnimation(this);
                break;
            case 0:
                if (takeAShowerBabyDevelop.xizaoProgress == 1)
                {
                    takeAShowerBabyDevelop.SoapAnimation(this);
                }
                else if (takeAShowerBabyDevelop.xizaoProgress == 0)
                {
                    takeAShowerBabyDevelop.startAnimation(takeAShowerBabyDevelop.btn_soap.gameObject);
                    takeAShowerBabyDevelop.OperationProgressAnimation(false);
                }
                break;
            case 2:
                if (takeAShowerBabyDevelop.xizaoProgress == 0)
                {
                    takeAShowerBabyDevelop.TowerAnimation(this);
                }
                else if (takeAShowerBabyDevelop.xizaoProgress == 2)
                {
                    takeAShowerBabyDevelop.startAnimation(takeAShowerBabyDevelop.btn_Towel.gameObject);
                    takeAShowerBabyDevelop.OperationProgressAnimation(false);
                }
                break;
            default:
                break;
        }
    }

    private void HugAnimation(int animationType)
    {
        switch (animationType)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            default:
                break;
        }
    }
    private void FoodAnimation(int animationType)
    {
        switch (animationType)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            default:
                break;
        }
    }
    private void SleepAnimation(int animationType)
    {
        switch (animationType)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            default:
                break;
        }
    }
    private void CryingAnimation(int animationType)
    {
        switch (animationType)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            default:
                break;
        }
    }
    private void ShiftAnimation(int animationType)
    {
        switch (animationType)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            default:
                break;
        }
    }
}
