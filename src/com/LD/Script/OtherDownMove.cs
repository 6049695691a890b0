/*
 * Lets a UI item be dragged with the pointer and snaps it back to its resting local position on
 * release. A release inside a box around the baby's world position calls JudgeAnimation. Start
 * records the baby position, the item's rest position and the first child's label text. The first
 * press caches the Animator found on the baby's model transform.
 */
using DG.Tweening;
using Selbenex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OtherDownMove : SelbenexView, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public LDBaby baby;
    public int type;
    public HugBabyDevelop hugBabyDevelop;
    public FoodBabyDevelop foodBabyDevelop;
    public CryingBabyDevelop CryingBabyDevelop;
    public SleepBabyDevelop sleepBabyDevelop;
    public ShiftBabyDevelop shiftBabyDevelop;
    public Vector3 postion;
    /// <summary>
    /// Working vector for dragging. OnDrag overwrites only x and y, so z stays the baby's z
    /// captured in Start.
    /// </summary>
    public Vector3 next;
    /// <summary>
    /// Local position captured in Start and restored on every release, hit or miss.
    /// </summary>
    public Vector3 start;
    public Animator animator;
    /// <summary>
    /// Label text of the first child. It must parse as an integer, or int.Parse in OnPointerDown
    /// throws FormatException.
    /// </summary>
    string animationType;

    void Start()
    {
        // Needs a child at index 0 that carries a Text component; otherwise this line throws.
        animationType = transform.gameObject.transform.GetChild(0).GetComponent<Text>().text;
        postion = baby.transform.position;
        next = postion;
        start = transform.localPosition;
    }

    //当鼠标按下时
    public void OnPointerDown(PointerEventData eventData)
    {
        if (animator == null)
        {
            // Resolved on the first press and cached, so baby.babyTransform must be assigned by
            // then.
            animator = baby.babyTransform.gameObject.GetComponent<Animator>();
        }
        SelbenexUtil.Log(start + "按下===========================================moveY==== " + start);
        int animationName = int.Parse(animationType);
    }

    //当鼠标抬起时
    public void OnPointerUp(PointerEventData eventData)
    {
        SelbenexUtil.Log(transform.localPosition + "抬起---------------------------" + eventData.position);
        // Hit box with exclusive bounds: x within 200 of the baby either way, and y from 100 below
        // to 300 above. With the baby at (500, 400), a release at (650, 650) hits, while one at
        // (500, 290) misses because 290 is not above 300.
        if (transform.position.y < postion.y + 300)
        {
            if (transform.position.y > postion.y - 100)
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
        }
        this.transform.localPosition = start;
    }

    //当鼠标拖动来中
    public void OnDrag(PointerEventData eventData)
    {
        // The pointer's screen coordinates become the item's world position directly. This lines
        // up when world units equal screen pixels, as on a Screen Space Overlay canvas.
        next.x = eventData.position.x;
        next.y = eventData.position.y;
        this.transform.position = next;
    }

    void JudgeAnimation()
    {
        switch (type)
        {
            case 0:
                break;
            case 1:
                break;

            case 3:
                break;
            case 4:
                break;
            case 5:
                break;
        }
    }

    void HugAnimation(int animationType)
    {
        switch (animationType)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
        }
    }


    void FoodAnimation(int animationType)
    {
        switch (animationType)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
        }
    }

    void SleepAnimation(int animationType)
    {
        switch (animationType)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
        }
    }

    void CryingAnimation(int animationType)
    {
        switch (animationType)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
        }
    }

    void ShiftAnimation(int animationType)
    {
        switch (animationType)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
        }
    }
}
