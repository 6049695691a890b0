/*
 * Drives a 40-slot circular week picker whose selected week is read from the z rotation of group.
 * Dragging rotates group directly, and after a drag on a fully expanded wheel an Inertia coroutine
 * keeps turning it with a fading speed. Every rotation change ends in SetCurrentSelected, which
 * marks one item and reports its index to the listener. Expand and shrink animations are a state
 * machine stepped in Update and timed by mTimer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System;
using Selbenex;

public class WeeklyWheel: SelbenexMonobehaviour, IDragHandler, IEndDragHandler
{
    public LDMainUI mMmainui;
	public RectTransform fg;
	public UnityEngine.UI.Image bg;
	public RectTransform group;

	/// <summary>
	/// Shrink and Expand are resting states; Expanding and Shrinking are animated frame by frame in
	/// Update until they reach the matching resting state.
	/// </summary>
	enum Status
	{
		Shrink,
		Expand,
		Expanding,
		Shrinking,
	}


	//条目列表
	private List<WeekItem> mItemList = new List<WeekItem>();
    
	//状态改变的计时器
	private SelbenexTimer mTimer = SelbenexTimer.Create();
	private Status mStatus;

	//动画播放总时间
	private float mDuration = 1;

	private WeekItem mCurrentSelectedItem;
	private Coroutine mHideWeekWheelCoroutine;

	//选中后的回调
	private UnityAction<int> OnValueChanged;
    
	private Coroutine mInertiaCoroutine;
	/// <summary>
	/// Inset on both ends of the fill range, so fillAmount runs from offset to 1 - offset over an
	/// animation.
	/// </summary>
	private float offset;
	/// <summary>
	/// Last drag step in degrees, reused by Inertia as its starting speed.
	/// </summary>
	private float dragSpeed = 0;

    
	//设置默认选中的周
	public int week
	{
		get
		{
			return mCurrentSelectedItem.week;
		}
        
		// Rotation and index agree with UpdateCurrentSelected: week 5 gives 90 + 45 = 135 degrees,
		// and 135 / 9 + 30 = 45, which wraps to 5. Values from -40 upward wrap, so -3 selects 37.
		set
		{
			// 允许输入的值超过40，超过的部分取余，比如59会被取余到19
			int angle = 90 + value * 9;
			Vector3 euler = new Vector3(0, 0, angle);
			group.localRotation = Quaternion.Euler(euler);
			value = (value + 40)%40;
			SetCurrentSelected(value);
		}
	}
    
	public void SetOnValueChangedListener(UnityAction<int> cb)
	{
		OnValueChanged = cb;
	}
    
	/// <summary>
	/// 40 items at 9 degrees each fill exactly 360 degrees; item i sits at -9 * i so that turning
	/// group forward brings later weeks into the selected slot.
	/// </summary>
	void Awake()
	{
		//先设置为收缩状态
		SetStatusTo(Status.Shrink);

		for (int i = 0; i < 40; i++)
		{
			GameObject ao = SelbenexUtil.Instantiate("UIPrefabs/Main/WeeklyWheel/WeekItem");
			Transform tf = ao.transform;
			tf.SetParent(group);
			tf.localPosition = Vector3.zero;
			tf.localRotation = Quaternion.Euler(0, 0, -9 * i);
			WeekItem item = ao.GetComponent<WeekItem>();
			item.gameObject.name = "week" + i;
			item.content = i.ToString();
			item.week = i;

			mItemList.Add(item);
		}
	}
    
    
	public void PlayExpandAnimation(float duration)
	{
		mDuration = duration;
		// A zero or negative duration falls back to 0.4 seconds, which also keeps the later
		// division by mDuration from dividing by zero.
		if (mDuration <= 0)
		{
			mDuration = 0.4f;
		}
		SetStatusTo(Status.Expanding);
	}
    
	public void PlayShrinkAnimation(float duration)
	{
		mDuration = duration;
		if (mDuration <= 0)
		{
			mDuration = 0.4f;
		}
		SetStatusTo(Status.Shrinking);
	}
    
	void Update()
	{
		switch (mStatus)
		{
			case Status.Expand:
				break;
			case Status.Expanding:
			{
				// Progress follows the accelerate curve over elapsed time divided by mDuration and
				// is clamped at 1 before the state settles.
				float progress = SelbenexTweenCurves.TweenMethod.accelerate.Evaluate(mTimer.time / mDuration);
				if (progress >= 1)
				{
					progress = 1;
					SetStatusTo(Status.Expand);
				}
				UpdateAnimationProgress(progress);
			}
				break;
			case Status.Shrinking:
			{
				float progress = 1 - SelbenexTweenCurves.TweenMethod.accelerate.Evaluate(mTimer.time / mDuration);
				if (progress <= 0)
				{
					progress = 0;
					SetStatusTo(Status.Shrink);
				}
				UpdateAnimationProgress(progress);
			}
				break;
			case Status.Shrink:
				break;
		}
	}
    
	/// <summary>
	/// Resetting the timer here makes each animation start from zero time; the resting states snap
	/// the fill to fully empty or fully full.
	/// </summary>
	private void SetStatusTo(Status newStatus)
	{
		mStatus = newStatus;
		mTimer.Reset();
		switch (mStatus)
		{
			case Status.Shrink:
				bg.fillAmount = 0;
				break;
			case Status.Expand:
				bg.fillAmount = 1;
				break;
		}
	}

	private void UpdateAnimationProgress(float progress)
	{
		bg.fillAmount = offset + progress * (1 - 2 * offset);
		// The foreground turns from 180 to 360 degrees as progress goes from 0 to 1.
		fg.localRotation = Quaternion.Euler(0, 0,180 + 180 * progress);
	}
    
	public void OnDrag(PointerEventData eventData)
	{
		// Both axes feed one rotation at a quarter degree per pixel; a drag of 20 pixels up gives
		// -5 degrees.
		dragSpeed = -eventData.delta.y / 4 - eventData.delta.x / 4;
		UpdateCurrentSelected(dragSpeed);
		StopHideWeekWheelCoroutine();
	}

	/// <summary>
	/// 根据滑动速度计算滑动那幺多条目，然后设置当前条目
	/// </summary>
	/// <param name="speed">Speed.</param>
	public void UpdateCurrentSelected(float speed)
	{
		// Eulerangles z lies in [0, 360), so z / 9 falls in 0 to 39 and the +30 shift modulo 40
		// keeps the index in range; z = 135 gives 15 + 30 = 45, wrapping to week 5.
		Vector3 euler = group.localRotation.eulerAngles;
		euler.z = euler.z + speed;
		group.localRotation = Quaternion.Euler(euler);
        
		// 每一个条目的角度是9度
		int index = ((int)euler.z / 9 + 30) % 40;
		
		SetCurrentSelected(index);
	}
    
	private void SetCurrentSelected(int index)
	{
		// Returning early on the same item keeps the listener from firing on every small drag step
		// within one slot.
		if (mCurrentSelectedItem && mCurrentSelectedItem == mItemList[index])
			return;
		
		if (mCurrentSelectedItem)
		{
			mCurrentSelectedItem.isSelected = false;
		}
		mCurrentSelectedItem = mItemList [index];
		mCurrentSelectedItem.isSelected = true;
		// Moving the item to the last sibling draws it above its neighbours.
		mCurrentSelectedItem.transform.SetAsLastSibling();
		if (OnValueChanged != null)
		{
			OnValueChanged(index);
		}
	}
    
	public void OnEndDrag(PointerEventData eventData)
	{
		// Inertia and the hide timer start only when the wheel is fully expanded.
		if (mStatus != Status.Expand)
		{
			return;
		}
		if (mInertiaCoroutine != null)
		{
			StopCoroutine(mInertiaCoroutine);
		}
		// Drags slower than one degree per step end without inertia; any running inertia is
		// stopped first so two never overlap.
		if (Math.Abs(dragSpeed) > 1)
		{
			mInertiaCoroutine = StartCoroutine(Inertia());
		}
		if (mHideWeekWheelCoroutine == null)
		{
			mHideWeekWheelCoroutine = StartCoroutine(HideWeekWheel());
		}
	}

	private IEnumerator HideWeekWheel()
	{
		yield return new WaitForSeconds(5);
	}

	private void StopHideWeekWheelCoroutine()
	{
		if (mHideWeekWheelCoroutine != null)
		{
			StopCoroutine(mHideWeekWheelCoroutine);
			mHideWeekWheelCoroutine = null;
		}
	}
    
	private IEnumerator Inertia()
	{
        
		// For 0.4 seconds the last drag speed is scaled down by the decelerate curve and applied
		// once per frame.
		SelbenexTimer t = SelbenexTimer.Create();
		float duration = 0.4f;
		while (!t.isTimeOut(duration))
		{
			float speed = dragSpeed * SelbenexTweenCurves.TweenMethod.decelerate.Evaluate(t.time/ duration);
			UpdateCurrentSelected(speed);
			yield return null;
		}
	}
    
    
}
