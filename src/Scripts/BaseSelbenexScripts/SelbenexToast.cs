/*
 * Counts elapsed frame time from each OnEnable. Once SHOW_DURATION seconds have passed, it
 * deregisters from ViewManager and destroys its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Selbenex
{
    // 文字提示框，由 ViewManager.ShowToast 显示，显示一会儿后自动消失
    public class SelbenexToast : SelbenexMonobehaviour
    {
        private const float SHOW_DURATION = 2f;

        public Text mText;

        private float mShownTime;

        public void setText(string text)
        {
            mText.text = text;
        }

        void OnEnable()
        {
            // Resetting on enable means a toast that is re-enabled gets a fresh two seconds.
            mShownTime = 0;
        }

        void Update()
        {
            mShownTime += Time.deltaTime;
            if (mShownTime >= SHOW_DURATION)
            {
                // Destroy takes effect only at the end of the frame; disabling first stops Update
                // from running this branch again before then.
                enabled = false;
                ViewManager.inst.RemoveToast(gameObject);
                Destroy(gameObject);
            }
        }
    }
}
