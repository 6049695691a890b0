/*
 * A draggable outfit item that follows the pointer and returns to its rest position on release.
 * When dropped near the baby, it replaces the baby model through ShiftBaby.mSetBaByGameObject, has
 * the baby speak and plays a clip. The outfit choice comes from the integer label of the item's
 * first child, parsed once in Start.
 */
using DG.Tweening;
using Selbenex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShiftDownMove : SelbenexView, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public ShiftBaby baby;
    public ShiftBabyDevelop shiftBabyDevelop;
    public GameObject shift1;
    public GameObject shift2;
    Vector3 postion;
    Vector3 next;
    Vector3 start;
    Animator animator;
    /// <summary>
    /// 0 selects shift1 and 1 selects shift2; any other value makes a drop do nothing.
    /// </summary>
    int animationType;

    void Start()
    {
        string type = transform.gameObject.transform.GetChild(0).GetComponent<Text>().text;
        postion = baby.transform.position;
        next = postion;
        start = transform.localPosition;
        // Parsing here means a non-integer label throws at startup rather than on drop.
        animationType = int.Parse(type);
    }

    //当鼠标按下时
    public void OnPointerDown(PointerEventData eventData)
    {
        if (animator == null)
        {
            animator = baby.babyTransform.gameObject.GetComponent<Animator>();
        }
    }

    //当鼠标抬起时
    public void OnPointerUp(PointerEventData eventData)
    {
        SelbenexUtil.Log(transform.localPosition + "抬起---------------------------" + eventData.position);
        // Square hit box with exclusive bounds, 300 units each way from the baby. With the baby at
        // (400, 400), a drop at (690, 120) hits, while one at (710, 400) misses on x.
        if (transform.position.y < postion.y + 300)
        {
            if (transform.position.y > postion.y - 300)
            {
                if (transform.position.x < postion.x + 300)
                {
                    if (transform.position.x > postion.x - 300)
                    {
                        SelbenexUtil.Log(transform.position + "宝宝获取到道具了，播放动画--------------------------");
                        JudgeAnimation();
                    }
                }
            }
        }
        this.transform.localPosition = start;
    }

    //当鼠标拖动来中
    public void OnDrag(PointerEventData eventData)
    {
        next.x = eventData.position.x;
        next.y = eventData.position.y;
        this.transform.position = next;
    }

    void JudgeAnimation()
    {
        switch (animationType)
        {
            case 0:
                // Destroys the current model instance and instantiates shift1 in its place,
                // re-reading the "Baby" child and its rotation baseline.
                shiftBabyDevelop.BabyCtrl.mSetBaByGameObject(shift1);
                shiftBabyDevelop.mBabyMessage.Say("啦啦啦啦啦啦,宝宝要美美的！穿漂亮衣服哦！", null, null);
                BaByPlayMusic.Instance.Play("zhun_bei_huan_zhuang");
                break;
            case 1:
                shiftBabyDevelop.BabyCtrl.mSetBaByGameObject(shift2);
                shiftBabyDevelop.mBabyMessage.Say("啦啦啦啦啦啦,宝宝要美美的！穿漂亮衣服哦！", null, null);
                BaByPlayMusic.Instance.Play("zhun_bei_huan_zhuang");
                break;
        }
    }
}
