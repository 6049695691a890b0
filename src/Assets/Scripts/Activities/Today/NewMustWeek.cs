/*
 * Runs a horizontal week ruler that snaps to the nearest of 40 week marks after a drag and reports
 * the week under the centre of the view. Awake fills mContentTransform with 40 instantiated marks
 * placed after leftCount leading siblings. When a drag ends, CurrentPosi waits for the scroll to
 * stop, turns the content x into an index, reports it, and then eases the content onto that mark.
 * SetDueWeekPosition eases to a given week without reporting it. Starting a new drag stops a
 * running snap coroutine so it does not fight the finger.
 */
using UnityEngine;
using System.Collections;
using Selbenex;
using UnityEngine.UI;
using LitJson;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class NewMustWeek : MonoBehaviour, IEndDragHandler, IBeginDragHandler
{
	public ScrollRect mScrollRect;
	public RectTransform mContentTransform;
    private RectTransform mRect;// 根节点的rectTransform 
    private Coroutine mCurrentPosiCoroutine;
	private float mContentTransformY;

    /// <summary>
    /// 滑动完成之后，物体的位置
    /// </summary>
    private UnityAction<int> OnValueChanged;

    void Awake()
    {
        mRect = this.gameObject.GetComponent<RectTransform>();
        // 当前页签的宽度
        rectWidth = mRect.rect.width;

        for (int i = 0; i < total; i++)
        {
            GameObject obj = SelbenexUtil.Instantiate("UIPrefabs/New/MustDo/MustDoWeek");
            Transform parent = obj.transform;
            parent.SetParent(mContentTransform);
            // Week i goes to sibling index i + leftCount, after the leading slots, which matches
            // the leftCount offset used in the index math in CurrentPosi.
            parent.SetSiblingIndex(i+leftCount);
            MustDoWeek item = parent.GetComponent<MustDoWeek>();
            item.gameObject.name = "week"+i;
            item.content = i.ToString();
        }
    }

    public void SetOnValueChangedListener(UnityAction<int> cb)
    {
        OnValueChanged = cb;
    }

    void Start()
    {
        // The y is captured once and reused for every position write, so snapping only ever moves
        // the content horizontally.
        mContentTransformY = mContentTransform.localPosition.y;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        StopCoroutine();
    }

    /// <summary>
    /// 滑动停止的时候
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnEndDrag(PointerEventData eventData)
    {
        StopCoroutine();
        // StopCoroutine has just cleared the handle, so a fresh snap coroutine starts here.
        if (mCurrentPosiCoroutine == null)
        {
            mCurrentPosiCoroutine = StartCoroutine(CurrentPosi());
        } 
    }

	// 起始位置   
	float mContentX;
	// 当前页签的宽度 
	float rectWidth;
    float lineWidth = 131;//横线的宽度
    int leftCount = 3;
	int total = 40;
    /// <summary>
    /// 协程
    /// </summary>
    /// <returns>The posi.</returns>
    IEnumerator CurrentPosi()
    {
        // Waits half a second, then polls once per frame until x is unchanged between two frames,
        // so ScrollRect inertia has settled before snapping.
        yield return new WaitForSeconds(0.5f);
        while (mContentX != mContentTransform.localPosition.x)
        {
            mContentX = mContentTransform.localPosition.x;
            yield return new WaitForEndOfFrame();
        }

        // For a view 750 wide and content x = -1310: (1310 + 375 + 65.5) / 131 = 13.36, which
        // rounds to index 13, is reported as week 13 - 4 = 9, and gives the target x -(1703 -
        // 440.5) = -1262.5.
        double load = (-mContentTransform.localPosition.x + rectWidth / 2 + lineWidth / 2) / lineWidth;
        // 当前页签ID 
        int currentIndex = (int)System.Math.Round(load, System.MidpointRounding.AwayFromZero);

        // Indexes up to leftCount become leftCount + 1 (week 0), and indexes above total +
        // leftCount become 43 (week 39), so the reported week stays within 0 to 39.
        if (currentIndex <= leftCount)
        {
            currentIndex = leftCount + 1;
        }
        else if (currentIndex > total + leftCount)
        {
            currentIndex = total + leftCount;
            
        }

        if (OnValueChanged != null)
        {
            OnValueChanged(currentIndex-(leftCount + 1));
        }

        // 应该停止的位置 
        float currentPositionX = -(currentIndex * lineWidth - rectWidth / 2 - lineWidth / 2);
        // Eases from the settled x by moving one tenth of the remaining gap each frame until it is
        // within 5 units; the final line then places the content exactly.
        float oldx = mContentX;
        while (Mathf.Abs(oldx - (float)currentPositionX) > 5)
        {
            if (oldx - currentPositionX > 0)
            {
                float speed = (oldx - (float)currentPositionX) / 10;
                oldx -= speed;
            }
            else
            {
                float speed = ((float)currentPositionX - oldx) / 10;
                oldx += speed;
            }

            mContentTransform.localPosition = new Vector2(oldx, mContentTransformY);

            yield return new WaitForEndOfFrame();
        }

        mContentTransform.localPosition = new Vector2((float)currentPositionX, mContentTransformY);
    }

    private void StopCoroutine()
    {
        if (mCurrentPosiCoroutine != null)
        {
            StopCoroutine(mCurrentPosiCoroutine);
            mCurrentPosiCoroutine = null;
        }
    }

	/// <summary>
	/// Out-of-range weeks are clamped to 0 to 39 before the target is computed.
	/// </summary>
	public void SetDueWeekPosition(int due_week)
    {
        if (due_week < 0)
        {
            due_week = 0;
        }
        else if (due_week > total - 1)
        {
            due_week = total - 1;
        }
		StartCoroutine(SetDueWeekPosi(due_week));
	}

	/// <summary>
	/// Uses the same target formula as CurrentPosi with index due_week + leftCount + 1, but starts
	/// from the current content x rather than a settled value.
	/// </summary>
	IEnumerator SetDueWeekPosi(int due_week){
		// 应该停止的位置 
		float currentPositionX = -((due_week + leftCount + 1) * lineWidth - rectWidth / 2 - lineWidth / 2);

		float oldx = mContentTransform.localPosition.x;
		while (Mathf.Abs(oldx - (float)currentPositionX) > 5)
		{
			if (oldx - currentPositionX > 0)
			{
				float speed = (oldx - (float)currentPositionX) / 10;
				oldx -= speed;
			}
			else
			{
				float speed = ((float)currentPositionX - oldx) / 10;
				oldx += speed;
			}

			mContentTransform.localPosition = new Vector2(oldx, mContentTransformY);

			yield return new WaitForEndOfFrame();
		}

		mContentTransform.localPosition = new Vector2((float)currentPositionX, mContentTransformY);
	}
}
