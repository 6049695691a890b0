/*
 * Makes a prop follow the pointer while it is dragged. On release, if the prop is within 300 units
 * of the baby's start position on both axes, it calls JudgeAnimation with a type parsed from its
 * first child's Text, then snaps back to where it started.
 */
using Selbenex;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HuanNiaoBuDownMove : SelbenexView, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
	public LDBaby baby;
	public HuanNiaoBuBabyDevelop huanNiaoBuBabyDevelop;
	public UnityEngine.GameObject shift1;
	public UnityEngine.GameObject shift2;
	private UnityEngine.Vector3 postion;
	private UnityEngine.Vector3 next;
	private UnityEngine.Vector3 start;
	private UnityEngine.Animator animator;
	private int animationType;

	private void Start()
	{
		// int.Parse throws if the child's text is not an integer.
		string str = base.gameObject.transform.GetChild(0).GetComponent<Text>().text;
		// Captured once, so later baby movement does not change the drop zone.
		postion = baby.transform.position;
		next = postion;
		start = base.transform.localPosition;
		animationType = int.Parse(str);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		// Looked up lazily on the first press, after the baby model exists.
		if (animator == null)
			animator = baby.babyTransform.gameObject.GetComponent<UnityEngine.Animator>();
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		SelbenexUtil.Log(base.transform.localPosition + "抬起---------------------------" + eventData.position);
		if (base.transform.position.y < postion.y + 300)
		{
			if (base.transform.position.y > postion.y - 300)
			{
				if (base.transform.position.x < postion.x + 300)
				{
					if (base.transform.position.x > postion.x - 300)
					{
						SelbenexUtil.Log(base.transform.position + "宝宝获取到道具了，播放动画--------------------------");
						JudgeAnimation();
					}
				}
			}
		}
		base.transform.localPosition = start;
	}

	public void OnDrag(PointerEventData eventData)
	{
		// Only x and y follow the pointer; z keeps the baby's value.
		next.x = eventData.position.x;
		next.y = eventData.position.y;
		base.transform.position = next;
	}

	private void JudgeAnimation()
	{
		switch (animationType)
		{
			case 0:
					break;
			case 1:
					break;
		}
	}
}
