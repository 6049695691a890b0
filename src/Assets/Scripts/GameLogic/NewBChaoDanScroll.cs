/*
 * A horizontal week picker that snaps to the nearest cell. Starting a drag stops any running snap.
 * When a drag ends, it waits 0.5 s and then for the content x to stop changing, rounds x to a cell
 * index clamped to 4..37, and eases there. When the move finishes, it reports week = index + 2, so
 * weeks run from 6 to 39. setDueWeekPosition clamps a week to that range and eases to the same
 * cell without invoking the callback.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;

public class NewBChaoDanScroll : MonoBehaviour, IEndDragHandler, IBeginDragHandler
{
    public ScrollRect mScrollRect;
    public RectTransform mContentTransform;

    RectTransform mRect;

    Coroutine mCurrentPosiCoroutine = null;
    /// <summary>
    /// The y position is captured once and reused for every move, so only x ever changes.
    /// </summary>
    float mContentTransformY;

    // 当前选择的周数有变化时的回调
    UnityAction<int> OnValueChanged;

    float lineWidth = 131;//一格的宽度，单位：像素
    int leftCount = 3;//左边的计数,3
    int total = 34;//总共的数字计数
    /// <summary>
    /// The week shown in the first selectable cell, index leftCount + 1.
    /// </summary>
    int leftNumber = 6;
    /// <summary>
    /// The last sampled content x. The snap waits until two samples match before choosing a cell.
    /// </summary>
    float mContentX;

    float rectWidth;

    // Use this for initialization
    void Awake()
    {
        mRect = gameObject.GetComponent<RectTransform>();
        // The width is read once in Awake, so later resizing is not reflected in the cell math.
        rectWidth = mRect.rect.width;
    }

    public void SetOnValueChangedListener(UnityAction<int> cb) {
        OnValueChanged = cb;
    }

    void Start()
    {
        mContentTransformY = mContentTransform.localPosition.y;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Stopping the snap here keeps it from fighting the user's drag.
        StopCoroutine();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        StopCoroutine();
        if (mCurrentPosiCoroutine == null)
        {
            mCurrentPosiCoroutine = StartCoroutine(CurrentPosi());
        }
    }

    IEnumerator CurrentPosi()
    {
        //等待弹藤结束再去获取当前的位置
        yield return new WaitForSeconds(0.5f);
        // The loop ends once x is unchanged across one frame, so the scroll's inertia has
        // finished.
        while (mContentX != mContentTransform.localPosition.x)
        {
            mContentX = mContentTransform.localPosition.x;
            yield return new WaitForEndOfFrame();
        }
        
        {
            // This converts x to a cell position. With a width of 655 and cells of 131, x = -131
            // gives (131 + 327.5 + 65.5) / 131 = 4.
            double xxx = (-mContentX + rectWidth / 2 + lineWidth / 2) / lineWidth;

            // Halves round away from zero, so 4.5 becomes 5.
            int currentIndex = (int)System.Math.Round(xxx, System.MidpointRounding.AwayFromZero);//四舍五入

            if (currentIndex <= leftCount)
            {
                currentIndex = leftCount + 1;
            }
            else if (currentIndex > (total + leftCount))
            {
                currentIndex = (total + leftCount);
            }
            float currentPositionX = -(currentIndex * lineWidth - rectWidth / 2 - lineWidth / 2);
            float oldx = mContentX;
            // Each frame moves a tenth of the remaining gap, so a 100 px gap needs 29 frames to
            // fall within 5 px, and then the next line places it exactly.
            while (System.Math.Abs(oldx - currentPositionX) > 5)
            {
                float speed;
                if (oldx - currentPositionX > 0)
                {
                    speed = (oldx - currentPositionX) / 10;
                    oldx -= speed;
                }
                else
                {
                    speed = (currentPositionX - oldx) / 10;
                    oldx += speed;
                }

                mContentTransform.localPosition = new Vector2(oldx, mContentTransformY);
                yield return new WaitForEndOfFrame();
            }
            mContentTransform.localPosition = new Vector2(currentPositionX, mContentTransformY);

            if (OnValueChanged != null)
            {//有委托监听事件
                // With leftCount 3 and leftNumber 6, this adds 2, so index 4 reports week 6.
                OnValueChanged(currentIndex - (leftCount + 1 - leftNumber));
            }
        }
        
    }

    void StopCoroutine()
    {
        if (mCurrentPosiCoroutine != null)
        {
            StopCoroutine(mCurrentPosiCoroutine);
            mCurrentPosiCoroutine = null;
        }
    }

    public void setDueWeekPosition(int due_week)
    {
        // This clamps to weeks 6..39, the same range the drag snap can report.
        if (due_week < leftNumber)
        {
            due_week = leftNumber;
        }
        else if (due_week > leftNumber + total - 1)
        {
            due_week = leftNumber + total - 1;
        }
        StopCoroutine();
        if (mCurrentPosiCoroutine == null)
        {
            StartCoroutine(setDueWeekPosi(due_week));
        }
    }

    IEnumerator setDueWeekPosi(int due_week)
    {
        float oldx = mContentTransform.localPosition.x;
        // This is the inverse of the snap mapping. Week 6 gives index 4, and with a width of 655
        // that is x = -131.
        float currentPositionX = -((due_week + leftCount + 1 - leftNumber) * lineWidth - rectWidth / 2 - lineWidth / 2);
        while (System.Math.Abs(oldx - currentPositionX) > 5)
        {
            float speed;
            if (oldx - currentPositionX > 0)
            {
                speed = (oldx - currentPositionX) / 10;
                oldx -= speed;
            }
            else
            {
                speed = (currentPositionX - oldx) / 10;
                oldx += speed;
            }

            mContentTransform.localPosition = new Vector2(oldx, mContentTransformY);
            yield return new WaitForEndOfFrame();
        }
        mContentTransform.localPosition = new Vector2(currentPositionX, mContentTransformY);
    }
}
