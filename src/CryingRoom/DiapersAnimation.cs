/*
 * Receives animation events from the diaper-change Animator on the same object; Unity animation
 * events can call these public methods by name. Each method broadcasts an int step on
 * "DiaperAnimation", and most "end" methods also set the Animator "status" integer to move to the
 * next state. Step ends 2 through 9 broadcast 3 through 10. Starts broadcast 41 and 91, and the
 * removal events broadcast 61 and 62.
 */
using UnityEngine;
using Selbenex;

public class DiapersAnimation : SelbenexMonobehaviour
{
    private Animator animator;

    void Awake()
    {
        // Taken from this object, so the component must sit beside the Animator that fires the
        // events.
        animator = gameObject.GetComponent<Animator>();
    }

    #region 开始动画
    //换纸尿裤动画的第二动画结束方法
    public void TwoAni_End()
    {
        // Both this and ThreeAni_End set status 11 but broadcast different steps (3 and 4).
        animator.SetInteger("status", 11);
        Messenger.Broadcast<int>("DiaperAnimation", 3);
    }
    //换纸尿裤动画的第三个动画结束方法
    public void ThreeAni_End()
    {
        animator.SetInteger("status", 11);
        Messenger.Broadcast<int>("DiaperAnimation", 4);
    }
    //换纸尿裤动画的第三个动画开始方法
    public void ThreeAni_Start()
    {
        Messenger.Broadcast<int>("DiaperAnimation", 41);
    }
    //换纸尿裤动画的第四个动画结束方法
    public void FourAni_End()
    {
        animator.SetInteger("status", 12);
        Messenger.Broadcast<int>("DiaperAnimation", 5);
    }
    //换纸尿裤动画的第五个动画结束方法
    public void FiveAni_End()
    {
        animator.SetInteger("status", 13);
        Messenger.Broadcast<int>("DiaperAnimation", 6);
    }
    public void SixAni_End()
    {
        // Six and Seven only broadcast and leave the Animator status unchanged.
        Messenger.Broadcast<int>("DiaperAnimation", 7);
    }
    public void SevenAni_End()
    {
        Messenger.Broadcast<int>("DiaperAnimation", 8);
    }
    public void EightAni_End()
    {
        animator.SetInteger("status", 14);
        Messenger.Broadcast<int>("DiaperAnimation", 9);
    }
    public void NineAni_End()
    {
        //换上纸尿裤的动作结束
        //切换一个开心动作状态
        animator.SetInteger("status", 10);
        Messenger.Broadcast<int>("DiaperAnimation", 10);
    }
    public void NineAni_Start()
    {
        Messenger.Broadcast<int>("DiaperAnimation", 91);
    }
    #endregion

    #region 换下来纸尿裤动画
    /// <summary>
    /// 第六帧画面的动作结束
    /// </summary>
    public void NiaoBuDisappear_6()
    {
        // The removal pair reports 61 at the start and 62 at the end of the same motion.
        Messenger.Broadcast<int>("DiaperAnimation", 62);
    }
    /// <summary>
    /// 第六帧画面的动作开始
    /// </summary>
    public void NiaoBuDisappear_61()
    {
        Messenger.Broadcast<int>("DiaperAnimation", 61);
    }
    #endregion
}
