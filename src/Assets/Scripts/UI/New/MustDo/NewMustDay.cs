/*
 * Snaps a horizontally scrolled day strip onto whole 100-unit cells after a drag and reports the
 * chosen day, 0 to 6, through the registered callback. A drag end starts a coroutine that waits
 * for the scroll to settle, rounds the content's x to a cell index and clamps it to the seven day
 * cells that follow four leading cells. It then eases the content onto that cell.
 * setDueDayPosition moves to a given day the same way, but without a drag and without calling the
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NewMustDay : MonoBehaviour , IEndDragHandler, IBeginDragHandler
{

    /// <summary>
    /// ScrollRect组件
    /// </summary>
    public ScrollRect mScrollRect;

    /// <summary>
    /// Content的Transform
    /// </summary>
    public RectTransform mContentTransform;

    /// <summary>
    /// 当前的协程-来回切换
    /// </summary>
    private Coroutine mCurrentPosiCoroutine;
    /// <summary>
    /// content的默认的Y坐标
    /// </summary>
    private float mContentTransformY;

    private UnityAction<int> OnValueChanged;

    private float mContentX;

    private float lineWidth = 100;
    //左边隐藏的块数
    private int leftCount = 4;
    //一周的总块数
    private int total = 7;

    /// <summary>
    /// 当前的日期发生变化
    /// </summary>
    public void SetOnValueChangedListener(UnityAction<int> cb)
    {
        OnValueChanged = cb;
    }


    void Start()
    {
        // Y is captured once so the easing steps, which overwrite the whole local position, keep
        // the content at its starting height.
        mContentTransformY = mContentTransform.localPosition.y;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Stops any pending snap so it cannot pull the content while the user is dragging.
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


    private IEnumerator CurrentPosi()
    {
        yield return new WaitForSeconds(0.5f);
        // After the 0.5 s pause, x is sampled once per frame; the loop leaves only when two
        // samples match, meaning the scroll has stopped moving.
        while (mContentX != mContentTransform.localPosition.x)
        {
            mContentX = mContentTransform.localPosition.x;
            yield return new WaitForEndOfFrame();
        }
        // Example: x = -200 gives (200 + 375 + 50) / 100 = 6.25, which rounds to cell 6. The
        // callback then receives 6 - 5 = 1, and the target x is -(600 - 375 - 50) = -175.
        double nummmmmm = ((-mContentX + 375 + lineWidth / 2) / lineWidth);
        int currentIndex = (int)Math.Round(nummmmmm, MidpointRounding.AwayFromZero);
        // Indexes up to 4 fall on the leading cells and move to 5, the first day. Indexes above 11
        // move to 11, the last day. This keeps the callback value within 0 to 6.
        if (currentIndex <= leftCount)
        {//最左
            currentIndex = leftCount + 1;
        }
        else if (currentIndex > total + leftCount)
        {//最右
            currentIndex = total + leftCount;
        }
        if (OnValueChanged != null)
        {
            OnValueChanged(currentIndex - (leftCount + 1));
        }
        float currentPositionX = -((currentIndex) * lineWidth - 375 - lineWidth / 2);

        float oldx = mContentX;

        // Each frame covers a tenth of the remaining distance, so the motion slows near the
        // target. Once within 5 units, the line after the loop snaps exactly onto it.
        while (Math.Abs(oldx - currentPositionX) > 5)
        {

            float speed = 0;
            if (oldx - currentPositionX > 0)
            {
                speed = (oldx - currentPositionX) / 10;
                oldx = oldx - speed;
            }
            else
            {
                speed = (currentPositionX - oldx) / 10;
                oldx = oldx + speed;
            }
            mContentTransform.localPosition = new Vector2(oldx, mContentTransformY);
            yield return new WaitForEndOfFrame();
        }
        mContentTransform.localPosition = new Vector2(currentPositionX, mContentTransformY);

    }


    void StopCoroutine()
    {
        if (mCurrentPosiCoroutine != null)
        {
            StopCoroutine(mCurrentPosiCoroutine);
            mCurrentPosiCoroutine = null;
        }
    }

    //滑动到孕期的第几天
    public void setDueDayPosition(int due_day)
    {
        // Clamped to 0 to 6 because the target formula maps day d to cell d + 5. Day 0 lands at x
        // = -75 and day 6 at x = -675.
        if (due_day < 0)
        {
            due_day = 0;
        }
        else if (due_day > (total - 1))
        {
            due_day = (total - 1);
        }
        // Not stored in mCurrentPosiCoroutine, so a drag does not stop this movement.
        StartCoroutine(setDueDayPosi(due_day));
    }

    private IEnumerator setDueDayPosi(int due_day)
    {

        float oldx = mContentTransform.localPosition.x;
        float currentPositionX = -((due_day + leftCount + 1) * lineWidth - 375 - lineWidth / 2);

        while (Math.Abs(oldx - currentPositionX) > 5)
        {

            float speed = 0;
            if (oldx - currentPositionX > 0)
            {
                speed = (oldx - currentPositionX) / 10;
                oldx = oldx - speed;
            }
            else
            {
                speed = (currentPositionX - oldx) / 10;
                oldx = oldx + speed;
            }
            mContentTransform.localPosition = new Vector2(oldx, mContentTransformY);
            yield return new WaitForEndOfFrame();
        }
        mContentTransform.localPosition = new Vector2(currentPositionX, mContentTransformY);
    }

}
