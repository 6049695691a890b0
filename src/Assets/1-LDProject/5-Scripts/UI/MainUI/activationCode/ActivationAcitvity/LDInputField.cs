/*
 * Extends InputField with a press timer. Pointer down starts the count from zero and pointer up
 * stops it. Update adds each frame's time until one second has passed, then notifies the listener
 * once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Selbenex
{
    /// <summary>
    /// 可以长按的输入框（长按粘贴激活码）：按住超过1秒时通知监听者
    /// </summary>
    public class LDInputField : InputField
    {
        private const float LONG_PRESS_TIME = 1f;

        private ISelbenexLongPressListener mLongPressListener;
        private bool mIsPressing = false;
        private float mPressedTime;

        public void setOnLongPressListener(ISelbenexLongPressListener listener)
        {
            mLongPressListener = listener;
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            mIsPressing = true;
            // The timer is reset on each press, so time from earlier presses never carries over.
            mPressedTime = 0;
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            mIsPressing = false;
        }

        void Update()
        {
            if (!mIsPressing)
            {
                return;
            }
            mPressedTime += Time.deltaTime;
            if (mPressedTime >= LONG_PRESS_TIME)
            {
                // The flag is cleared before notifying, so one hold fires only once, even if the
                // finger stays down. Firing again needs a new pointer down.
                mIsPressing = false;
                if (mLongPressListener != null)
                {
                    mLongPressListener.LongPress();
                }
            }
        }
    }
}
