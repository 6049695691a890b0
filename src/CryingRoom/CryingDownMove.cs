/*
 * Makes a prop button that follows the pointer while dragged. On release it checks whether the
 * prop landed within 300 units of the baby on both axes, and if so drives the baby's Animator
 * "status" integer and the ball prop in CryingBabyDevelop. Either way it then snaps back to its
 * start spot. The prop kind (0, 1 or 2) comes from the text of its first child.
 */
using UnityEngine;
using Selbenex;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CryingDownMove : SelbenexView, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public LDBaby baby;
    public CryingBabyDevelop CryingBabyDevelop;
    /// <summary>
    /// The baby's world position, captured once in Start; the hit test uses this stored value.
    /// </summary>
    Vector3 postion;
    /// <summary>
    /// Reused for dragging: x and y follow the pointer while z stays the baby's.
    /// </summary>
    Vector3 next;
    Vector3 start;
    Animator animator;
    string animationType;


    void Start()
    {
        // The text must parse as an integer for JudgeAnimation; values other than 0, 1 or 2 match
        // no case.
        animationType = gameObject.transform.GetChild(0).GetComponent<Text>().text;//获取需要播放动画的类型
        postion = baby.transform.position;
        next = postion;
        start = transform.localPosition;
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        if (animator == null)
        {
            // Fetched on first press instead of Start, so the model only has to exist by the time
            // a prop is touched.
            animator = baby.babyTransform.gameObject.GetComponent<Animator>();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        SelbenexUtil.Log(transform.localPosition + "抬起---------------------------" + eventData.position);
        // Bounds are exclusive: with the baby at (500, 800), a release at (700, 600) passes all
        // four tests (600 < 1100, 600 > 500, 700 < 800, 700 > 200).
        if (transform.position.y < postion.y + 300)//判断是否在那个物体的范围之内
        {
            if (transform.position.y > postion.y - 300)
            {
                if (transform.position.x < postion.x + 300)
                {
                    if (transform.position.x > postion.x - 300)
                    {
                        SelbenexUtil.Log(transform.position + "宝宝获取到道具了，播放动画--------------------------");
                        JudgeAnimation();//动画驱动
                    }
                }
            }
        }
        // Runs on every release, hit or miss.
        transform.localPosition = start;
    }

    public void OnDrag(PointerEventData eventData)//拖动方法
    {
        next.x = eventData.position.x;
        next.y = eventData.position.y;
        transform.position = next;
    }



    private void JudgeAnimation()
    {
        Debug.LogError(animationType + "  " + CryingBabyDevelop.type + "  " + CryingBabyDevelop.status);
        // Kind 0 shows the ball when status is "开心"; otherwise it hides the ball and sets status 3
        // in play mode, or status 6 with a refusal line in hunger mode. Kinds 1 and 2 hide the
        // ball and set status 4 and 5.
        switch (int.Parse(animationType))
        {
            case 0:
                if (CryingBabyDevelop.type == 1)
                {
                    if (!CryingBabyDevelop.status.Equals("开心"))
                    {
                        CryingBabyDevelop.Ball.gameObject.SetActive(false);
                        animator.SetInteger("status", 3);//加载奶嘴的动画
                    }
                    else
                    {
                        CryingBabyDevelop.mBabyMessage.gameObject.SetActive(false);
                        CryingBabyDevelop.Ball.gameObject.SetActive(true);
                    }
                }
                else if (CryingBabyDevelop.type == 2)
                {
                    if (!CryingBabyDevelop.status.Equals("开心"))
                    {
                        CryingBabyDevelop.Ball.gameObject.SetActive(false);
                        animator.SetInteger("status", 6);
                        CryingBabyDevelop.mBabyMessage.Say("宝宝不要玩具，宝宝要吃的", null, string.Empty);
                    }
                    else
                    {
                        CryingBabyDevelop.mBabyMessage.gameObject.SetActive(false);
                        CryingBabyDevelop.Ball.gameObject.SetActive(true);
                    }
                }
                break;
            case 1:
                animator.SetInteger("status", 4);
                CryingBabyDevelop.Ball.gameObject.SetActive(false);
                break;
            case 2:
                CryingBabyDevelop.Ball.gameObject.SetActive(false);
                animator.SetInteger("status", 5);
                break;
        }
    }

}
