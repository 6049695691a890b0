/*
 * Lets a care item be dragged onto the baby. While dragging, the item follows the pointer. On
 * release it checks whether it landed near the baby, then returns to where it started. Start must
 * run before any drag, because it reads the item's type from its first child's Text and records
 * the two positions the handlers rely on: the baby's position and the item's starting position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Selbenex;

public class HugDownMove : SelbenexView,IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public LDBaby baby;
    public HugBabyDevelop hugBabyDevelop;//抚触
    public FoodBabyDevelop foodBabyDevelop;//喂宝宝
    public CryingBabyDevelop CryingBabyDevelop;//哄哭闹
    public SleepBabyDevelop sleepBabyDevelop;//哄宝宝睡觉
    public ShiftBabyDevelop shiftBabyDevelop;//宝宝的娱乐

    //返还时候的位置
    public Vector3 postion;
    //拖拽之后的位置
    public Vector3 next;
    //起始位置
    public Vector3 start;
    public Animator animator;
    private string animationType;

    void Start()
    {
        animationType = gameObject.transform.GetChild(0).GetComponent<Text>().text;//获取名称的文类，判断做动画类型
        postion = baby.transform.position;
        // next starts as the baby's position, so OnDrag, which overwrites only x and y, keeps the
        // baby's z.
        next = postion;
        start = transform.localPosition;
    }

    /// <summary>
    /// 手指按下的时候获取宝宝的动画组件
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (animator == null)
        {
            // The animator is fetched from the baby's model on the first press and then reused on
            // later presses.
            animator = baby.babyTransform.gameObject.GetComponent<Animator>();
        }

        SelbenexUtil.Log(start + "按下===========================================moveY==== " + start);
        int intAnimationType = int.Parse(animationType);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        SelbenexUtil.Log(transform.localPosition + "抬起---------------------------"+eventData.position);
        // The drop counts as a hit inside a box around the baby: up to 300 above, 100 below and
        // 200 to either side. For example, with the baby at (500, 400), a release at (600, 650)
        // hits and a release at (750, 400) misses.
        if (transform.position.y < postion.y + 300f)
        {
            if (transform.position.y > postion.y - 100f)
            {
                if (transform.position.x < postion.x + 200f)
                {
                    if (transform.position.x > postion.x - 200f)
                    {
                        SelbenexUtil.Log(transform.position + "宝宝获取到道具了，播放动画--------------------------");
                        JudgeAnimation();

                    }
                }
            }
        }
        // Hit or miss, the item snaps back to its starting local position.
        transform.localPosition = start;
    }

    public void OnDrag(PointerEventData eventData)
    {
        //让拖动的物体跟随鼠标
        next.x = eventData.position.x;
        next.y = eventData.position.y;
        transform.position = next;
    }

	void JudgeAnimation()
	{
	}

	/// <summary>
	/// 宝宝吃东西的动画
	/// </summary>
	/// <param name="animationType"></param>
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
           
        }
	}

 
}
