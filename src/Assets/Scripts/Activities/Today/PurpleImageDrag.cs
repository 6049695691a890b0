/*
 * Lets the user drag a marker horizontally in screen space along a row of day slots and snaps it
 * to the nearest slot on release. Awake scales the edge margin and slot width from a 750-pixel
 * design width to Screen.width. OnDrag follows the pointer inside those margins, and OnEndDrag
 * rounds to a slot from 0 to 7, starts CurrentPosi to ease there and reports the index.
 * setDueDayPosition eases to a given day. Both paths share mCurrentPosiCoroutine, so starting one
 * cancels any animation still running.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using Selbenex;
using UnityEngine.Events;
using UnityEngine.UI;

public class PurpleImageDrag : MonoBehaviour,IPointerDownHandler,IDragHandler,IPointerUpHandler,IEndDragHandler,IPointerEnterHandler,IPointerExitHandler
{
    RectTransform imgRect;//小紫标的rect

    /// <summary>
    /// 滑动完成之后，物体的位置
    /// </summary>
    private UnityAction<int> OnValueChanged;

    Vector3 imgReduceScale = new Vector3(0.8f,0.8f,1);
    Vector3 imgNormalScale = new Vector3(1f,1f,1f);
    float leftSpace;//起始点和终止点 到边缘的距离
    float lineWidth;//格子线条的宽度
    float minSpace=5;
    float speedV = 10;
    float mContentTransformY;

    Coroutine mCurrentPosiCoroutine;

    public void SetOnValueChangedListener(UnityAction<int> cb)
    {
        OnValueChanged = cb;
    }

    void Awake()
    {
        imgRect = GetComponent<RectTransform>();

        // Both values are in screen pixels; on a screen 1080 wide, leftSpace is 25 * 1080 / 750 =
        // 36 and lineWidth is 144.
        leftSpace = 25 * Screen.width / 750f;
        lineWidth = 100 * Screen.width / 750f;
    }

    void Start()
    {
        // World y is captured once, and CurrentPosi writes every position with it.
        mContentTransformY = imgRect.position.y;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        imgRect.localScale = imgReduceScale;
    }
        
    public void OnPointerUp(PointerEventData eventData)
    {
        imgRect.localScale = imgNormalScale;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 nowVect = imgRect.position;

        Vector2 vec = eventData.position;

        // Keeps x within [leftSpace, Screen.width - leftSpace]; y stays at the marker's current
        // value.
        if (vec.x < leftSpace)
        {
            nowVect.x = leftSpace;
        }
        else if (vec.x > Screen.width - leftSpace)
        {
            nowVect.x = Screen.width - leftSpace;
        }
        else
        {
            nowVect.x = vec.x;
        }

        Debug.LogError("vec.x      "+vec.x);
        imgRect.position = nowVect;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Vector2 nowVect = imgRect.position;
        //移动到最终位置
        double load = (nowVect.x - leftSpace) / lineWidth + 0.5f;

        // 当前页签ID 
        int newIndex = (int)System.Math.Round(load, System.MidpointRounding.AwayFromZero);

        // The index is clamped to 0 to 7 before it is used for positioning and for reporting, so
        // the listener always receives a value in that range.
        if (newIndex < 0)
        {
            newIndex = 0;
        }
        else if (newIndex > 7)
        {
            newIndex = 7;
        }

        setCorrectPosition(nowVect.x, newIndex);

        if (OnValueChanged != null)
        {
            OnValueChanged(newIndex);
        }

        Selbenex.SelbenexUtil.LogAqua("日  停止的位置是  "+nowVect.x +" 停止的Index是：   "+load + "  最终要停止的位置是  "+newIndex);

    }

    /// <summary>
    /// 滑动停止的时候停止在什么位置上
    /// </summary>
    /// <param name="oldX">Old x.</param>
    /// <param name="newIndex">New index.</param>
    private void setCorrectPosition(float oldX,float newIndex)
    {

        // Slot n is centred at leftSpace + (n - 0.5) * lineWidth.
        float newX = leftSpace + newIndex * lineWidth-lineWidth/2;
       

        // The running animation is cancelled first so that two coroutines never write the position
        // at the same time.
        if (mCurrentPosiCoroutine != null)
        {
            StopCoroutine(mCurrentPosiCoroutine);
            mCurrentPosiCoroutine = null;
        }
        if (mCurrentPosiCoroutine == null)
        {
            mCurrentPosiCoroutine =StartCoroutine( CurrentPosi(oldX,newX));
        } 
    }

    /// <summary>
    /// 将小紫标定位到某一天
    /// </summary>
    /// <param name="due_day">Due day.</param>
    public void setDueDayPosition(int due_day)
    {
        float oldX = imgRect.position.x;
        // Day d is placed where OnEndDrag places index d + 1; this path neither clamps the day nor
        // calls the listener.
        float newX = leftSpace + (due_day+1) * lineWidth-lineWidth/2;


        if (mCurrentPosiCoroutine != null)
        {
            StopCoroutine(mCurrentPosiCoroutine);
            mCurrentPosiCoroutine = null;
        }
        if (mCurrentPosiCoroutine == null)
        {
            mCurrentPosiCoroutine =StartCoroutine( CurrentPosi(oldX,newX));
        } 
    }
    /// <summary>
    /// 协程
    /// </summary>
    /// <returns>The posi.</returns>
    IEnumerator CurrentPosi(float oldX,float newX)
    {
        // The animation is held back, checking every half second, while the captured y is below
        // 10.
        while (mContentTransformY < 10)
        {
            yield return new WaitForSeconds(0.5f);
        }

        float oldx = oldX;

        // Each frame moves 1 / speedV of the remaining gap until it is within minSpace; the final
        // line then sets the exact target.
        while (Mathf.Abs(oldx - (float)newX) > minSpace)
        {
            if (oldx - newX > 0)
            {
                float speed = (oldx - (float)newX) / speedV;
                oldx -= speed;
            }
            else
            {
                float speed = ((float)newX - oldx) / speedV;
                oldx += speed;
            }

            imgRect.position = new Vector2(oldx, mContentTransformY);

            yield return new WaitForEndOfFrame();
        }

        imgRect.position = new Vector2(newX, mContentTransformY);
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
       
    }

    public void OnPointerExit(PointerEventData eventData)
    {
       
    }
}
