/*
 * Drives the diaper-change sequence by dragging tools onto the baby, with the shared Cleanprogress
 * counter on the HuanNiaoBuBabyDevelop script as the step. Several copies of this script are told
 * apart by their GameObject's name: TowerBg, ProtectHip, Diaper or Alcohol. Each tool only acts
 * when Cleanprogress and mAnimatorStatus match its step. When they do, it moves Cleanprogress
 * forward: towel wipe 0→1, hip cream 1→2, second wipe 2→3, diaper 3→4, alcohol 4→5. Pressing the
 * wrong tool asks the develop script to highlight the right one. Successful drops start tween
 * chains that hide the tool, animate a dab sprite and then bring the tool back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Selbenex;
using DG.Tweening;
using System;

public class MoveDownDiapers : SelbenexView,IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public LDBaby baby;

    public HuanNiaoBuBabyDevelop DiaperScripts;

    //返还时候的位置
    private Vector3 postion;

    //拖拽之后的位置
    private Vector3 next;
    //起始位置
    private Vector3 start;

    /// <summary>
    /// Towel wipe progress, built up from horizontal drag distance. At 1 or more, a wipe is
    /// complete.
    /// </summary>
    private float mPeogressValue;

    /// <summary>
    /// World position of the dab sprite before it is tweened down, used to put it back after the
    /// first dab.
    /// </summary>
    private Vector3 bottom_start;

    void Start()
    {
        // The baby's world position is the drop target for the diaper and the centre of the
        // towel's wiping range.
        postion = baby.transform.position;
        next = postion;
        // The local position every tool returns to after a miss or after its animation ends.
        start = transform.localPosition;
    }

    /// <summary>
    /// 手指按下的时候提示当前步骤应使用的道具
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {;
        // Each case checks whether the pressed tool is the one the current step expects. If it is
        // not, the develop script is asked to point at the expected tool instead.
        SelbenexUtil.Log("DiaperScripts.Cleanprogress =========== " + DiaperScripts.Cleanprogress);
        switch (DiaperScripts.Cleanprogress)
        {
            case 0:
                if (!gameObject.name.Equals("TowerBg"))
                {
                    DiaperScripts.PromptSoapOrTower(DiaperScripts.mTowerImage.gameObject);
                }
                break;
            case 1:
                if (!gameObject.name.Equals("ProtectHip"))
                {
                    DiaperScripts.PromptBottomOrNavel(DiaperScripts.mProtectHipImage.gameObject, DiaperScripts.iv_bottom.gameObject);
                    
                }
                break; 
            case 2:
                if (!gameObject.name.Equals("TowerBg"))
                {
                    DiaperScripts.PromptSoapOrTower(DiaperScripts.mTowerImage.gameObject);
                }
                break;
            case 3:
                // Steps 3 and 4 only prompt once the baby's animation has reached the state that
                // accepts the diaper (9) or the alcohol (10).
                if (!gameObject.name.Equals("Diaper")&&DiaperScripts.mAnimatorStatus==9)
                {
                    DiaperScripts.PromptAnimation(DiaperScripts.mDiaperImage.gameObject);
                }
                break;
            case 4:
				if (!gameObject.name.Equals("Alcohol")&& DiaperScripts.mAnimatorStatus == 10)
                {
                    DiaperScripts.PromptBottomOrNavel(DiaperScripts.mAlcoholImage.gameObject, DiaperScripts.iv_navel.gameObject);
                }
                break;
            case 5:
                break;
            
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Hip cream is only accepted at step 1 with animator state 8, and the drop is tested
        // against the bottom sprite rather than the baby's position.
        if (gameObject.name.Equals("ProtectHip")&& DiaperScripts.mAnimatorStatus == 8 && DiaperScripts.Cleanprogress == 1)
        {
            SelbenexUtil.Log("手指抬起，=======================");
            Transform mBottomTranfom = DiaperScripts.iv_bottom.transform;
            if (transform.position.y < mBottomTranfom.position.y + 300f)
            {
                if (transform.position.y > mBottomTranfom.position.y - 100f)
                {
                    SelbenexUtil.Log("手指抬起1，=======================");
                    if (transform.position.x < mBottomTranfom.position.x + 200f)
                    {
                        if (transform.position.x > mBottomTranfom.position.x - 200f)
                        {
                            Debug.LogError("护臀油 success   ");
                            FirstBottomDiAnimation();
                            DiaperScripts.Cleanprogress = 2;
                            // Returning skips the snap-back, because the tool is now hidden and
                            // SecondBottomDiFinish resets its position.
                            return;
                        }
                    }
                }
            }
            SelbenexUtil.Log("手指抬起111，=======================");

        }
        else if (gameObject.name.Equals("Diaper")&& DiaperScripts.mAnimatorStatus == 9)
        {
            // The diaper is tested against the baby's recorded position using the same box as the
            // other tools: 300 above, 100 below, 200 either side.
            if (transform.position.y < postion.y + 300f)
            {
                if (transform.position.y > postion.y - 100f)
                {
                    if (transform.position.x < postion.x + 200f)
                    {
                        if (transform.position.x > postion.x - 200f)
                        {
                            Debug.LogError("尿不湿 success");
                            DiaperScripts.PlayPackUpDiapreAnimation();
                            // There is no return here, so after a successful diaper drop the tool
                            // still snaps back to start below.
                            DiaperScripts.Cleanprogress = 4;
                        }
                    }
                }
            }
        }
        else if (gameObject.name.Equals("Alcohol")&& DiaperScripts.mAnimatorStatus == 10&& DiaperScripts.Cleanprogress == 4)
        {
            {
                Transform mNavelTranfom = DiaperScripts.iv_navel.transform;
                // Alcohol is tested against the navel sprite. On a hit it returns early, and
                // JiuJingDiFinish later restores the tool's position.
                if (transform.position.y < mNavelTranfom.position.y + 300f)
                {
                    if (transform.position.y > mNavelTranfom.position.y - 100f)
                    {
                        SelbenexUtil.Log("手指抬起1，=======================");
                        if (transform.position.x < mNavelTranfom.position.x + 200f)
                        {
                            if (transform.position.x > mNavelTranfom.position.x - 200f)
                            {
                                Debug.LogError("酒精 success");
                                JiuJingDiAnimation();
                                DiaperScripts.Cleanprogress = 5;
                                return;
                            }
                        }
                    }
                }
            }
        }
        transform.localPosition = start;
    }

    public void OnDrag(PointerEventData eventData)
    {
        //让拖动的物体跟随鼠标
        next.x = eventData.position.x;
        next.y = eventData.position.y;
        transform.position = next;
        
        //判断还剩下的进度值  = 此状态是毛巾
        if (gameObject.name.Equals("TowerBg")&& DiaperScripts.mAnimatorStatus == 8)
        {
            if (DiaperScripts.Cleanprogress == 0 || DiaperScripts.Cleanprogress == 2)
            {
                // Only the x range around the baby is checked here, so wiping counts at any
                // height.
                if (transform.position.x < postion.x + 200f)
                {
                    if (transform.position.x > postion.x - 200f)
                    {
                        SelbenexUtil.Log("mPeogressValue start ===================== " + mPeogressValue);
                        // Only horizontal movement counts. For example, 2000 pixels of total
                        // horizontal drag gives 2000 × 0.0005 = 1, which completes a wipe.
                        mPeogressValue += Math.Abs(eventData.delta.x) * 0.0005f;
                        if (mPeogressValue < 1)
                        {
                            SelbenexUtil.Log("mPeogressValue<100 ===================== " + mPeogressValue);

                            DiaperScripts.SetProgress(mPeogressValue);
                        }
                        else
                        {
                            SelbenexUtil.Log("mPeogressValue<100  else===================== " + mPeogressValue);
                            // An empty status means the hip cream has not been applied yet, so
                            // this is the first wipe. SecondBottomDiFinish sets status to
                            // "ProtectHip", which sends the next full wipe to the else branch.
                            if (string.IsNullOrEmpty(DiaperScripts.status))
                            {
                                DiaperScripts.SetProgress(1);
                                DiaperScripts.MoveProtectHipImage();
                                Debug.LogError("第一次擦拭");
                                DiaperScripts.Cleanprogress = 1;
                                // Progress is reset so that the second wipe starts again from
                                // zero.
                                mPeogressValue = 0;


                            }
                            else
                            {
                                Debug.LogError("第二次擦拭");
                                DiaperScripts.PlayCloseTheFootAnimation();
                                DiaperScripts.Cleanprogress = 3;
                            }
                            return;
                        }
                    }
                }
            }
        }
    }

    public void FirstBottomDiAnimation()
    {
        // Hides the dragged cream and shows the dab background, then tweens the dab sprite 50
        // units down in world space. The target is converted to parent-local space because the
        // tween is given local positions.
        base.gameObject.SetActive(false);
        DiaperScripts.iv_bottom_di_bg.gameObject.SetActive(true);
        GameObject go_move = DiaperScripts.iv_bottom_di.gameObject;
        Vector3 pos = go_move.transform.position;
        bottom_start = pos;
        Vector3 target = new Vector3(pos.x, pos.y - 50f, pos.z);
        Vector3 targetTourch = go_move.transform.parent.InverseTransformPoint(target);
        SelbenexTweener.BeginPosTween(go_move, go_move.transform.localPosition, targetTourch, FirstBottomDiFinish);
    }
    private void FirstBottomDiFinish()
    {
        // Puts the dab sprite back where the first dab started, hides it, and slides the
        // background 100 local units to the right, with 0.6f passed to the tween.
        DiaperScripts.iv_bottom_di.transform.position = bottom_start;
        DiaperScripts.iv_bottom_di.gameObject.SetActive(false);
        GameObject go_move = DiaperScripts.iv_bottom_di_bg.gameObject;
        Vector3 targetTourch = go_move.transform.localPosition;
        
        targetTourch.x = targetTourch.x + 100;
        SelbenexTweener.BeginPosTween(go_move, go_move.transform.localPosition, targetTourch, FirstBottomDiFinishPosFinish,0.6f);
    }
    private void FirstBottomDiFinishPosFinish()
    {
        // Shows the dab sprite again at its current spot and runs a second 50-unit downward dab,
        // recording that start in bottom_start.
        DiaperScripts.iv_bottom_di.gameObject.SetActive(true);
        GameObject go_move = DiaperScripts.iv_bottom_di.gameObject;
        Vector3 pos = go_move.transform.position;
        bottom_start = pos;
        Vector3 target = new Vector3(pos.x, pos.y - 50f, pos.z);
        Vector3 targetTourch = go_move.transform.parent.InverseTransformPoint(target);
        SelbenexTweener.BeginPosTween(go_move, go_move.transform.localPosition, targetTourch, SecondBottomDiFinish);
    }
    private void SecondBottomDiFinish()
    {
        // Ends the cream chain: it hides the background, restores the cream tool at its start, and
        // shows the towel again. It also marks status so that the next wipe is handled as the
        // second one.
        DiaperScripts.iv_bottom_di_bg.gameObject.SetActive(false);
        base.gameObject.SetActive(true);
        base.transform.localPosition = start;
        DiaperScripts.MoveTowerImage();
        DiaperScripts.status = "ProtectHip";
    }


    public void JiuJingDiAnimation()
    {
        // Same single downward dab as the cream, using the alcohol sprites. No start position is
        // recorded for this sprite.
        base.gameObject.SetActive(false);
        DiaperScripts.iv_jiujing_di_bg.gameObject.SetActive(true);
        GameObject go_move = DiaperScripts.iv_jiujing_di.gameObject;
        Vector3 pos = go_move.transform.position;
        
        Vector3 target = new Vector3(pos.x, pos.y - 50f, pos.z);
        Vector3 targetTourch = go_move.transform.parent.InverseTransformPoint(target);
        
        SelbenexTweener.BeginPosTween(go_move, go_move.transform.localPosition, targetTourch, JiuJingDiFinish);
    }

    private void JiuJingDiFinish()
    {
        // Restores the alcohol tool, hides its dab background and plays the baby's happy animation
        // to finish the sequence.
        base.gameObject.SetActive(true);
        DiaperScripts.iv_jiujing_di_bg.gameObject.SetActive(false);
        
        DiaperScripts.PlayHappyAnimation();
        base.transform.localPosition = start;
    }

}
