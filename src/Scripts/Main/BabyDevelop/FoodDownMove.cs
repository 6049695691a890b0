/*
 * Lets the user drag a food item onto the baby: the item follows the pointer and, when released,
 * snaps back to where it started. If it is released inside a box around the baby's world position,
 * an animation plays. The number in the child Text label picks the food, 0 for the bottle and 1
 * for breast milk. The bottle path compares now with FoodBabyDevelop.NextFoodTime: when that time
 * is reached it shows the bottle, sets status 3, sends the "2" feed request and plays a sound, and
 * otherwise it sets status 4.
 */
using System;
using Selbenex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FoodDownMove : SelbenexView, IDragHandler, IPointerDownHandler, IPointerUpHandler
{

	public LDBaby baby;
	public FoodBabyDevelop foodBabyDevelop;
	public Vector3 postion, next,start;
	private String animationType;
	public Animator animator;
	private int animatorStatus=1;

	private void Start()
	{
		// The label must parse as an integer, or int.Parse throws both on press and on drop.
		animationType = transform.GetChild(0).GetComponent<Text>().text;
		postion = baby.transform.position;
		next = postion;
		start = transform.localPosition;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (animator==null)
		{
			// The animator is fetched on the first press because the baby model may not exist yet
			// at Start.
			animator = baby.babyTransform.gameObject.GetComponent<Animator>();
		}
		SelbenexUtil.Log(start + "按下===========================================moveY==== " + start);
		int index = int.Parse(animationType);
	}

		public void OnPointerUp(PointerEventData eventData)
		{
			SelbenexUtil.Log(transform.localPosition  + "抬起---------------------------" + eventData.position);
			// Hit box: x within 200 of the baby and y from 100 below to 300 above it. With the
			// baby at (500,400), a release at (600,650) triggers and one at (600,720) does not.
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
			transform.localPosition = start;

		}

	public void OnDrag(PointerEventData eventData)
	{
		// The screen position is written straight into the world position, keeping z.
		next.x = eventData.position.x;
		next.y = eventData.position.y;
		transform.position = next;
	}

	private void JudgeAnimation()
	{
		switch (int.Parse(animationType))
		{
			case 0:
				FoodFeedingBottle();
				break;
			case 1:
				BreastMilk();
				break;
		}
	}


	private void FoodFeedingBottle() {
		long newTime = KJTimeManager.GetTimeFromDataTime (DateTime.Now);
		SelbenexUtil.Log(newTime + "========newTime121212==========================" + foodBabyDevelop.NextFoodTime);
		if (newTime >= foodBabyDevelop.NextFoodTime) 
		{
			foodBabyDevelop.naiping.gameObject.SetActive(true);

			SetAnimationStatus(3);
			// The "2" type only refreshes NextFoodTime, skipping the hungry prompt in
			// FoodBabyDevelop.
			foodBabyDevelop.InitData("2");
			//播放音乐
			BaByPlayMusic.Instance.Play("wei_nai_fen");

		} else {
			foodBabyDevelop.naiping.gameObject.SetActive(true);
			SetAnimationStatus(4);
		}
	}
	private void BreastMilk() {
		SetAnimationStatus(2);
	}
	
	private void SetAnimationStatus(int status)
	{
		animator.SetInteger("status", status);
		animatorStatus = status;
	}
}
