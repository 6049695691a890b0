/*
 * Shows an animated loading label and a slider that tracks an AsyncOperation, then recycles its
 * own GameObject when the operation finishes. Start schedules the label update every 0.5 seconds.
 * StartLoadWithAsyncOperation supplies the operation that Update polls each frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Selbenex
{
    /// <summary>
    /// 异步场景的加载
    /// </summary>
    public class SelbenexLoadingView : SelbenexMonobehaviour
    {
        public Slider mSlider;
        public Text mText;

        /// <summary>
        /// 被加载的异步进度条
        /// </summary>
        [HideInInspector]
        public AsyncOperation mAsyncOperation;

        private int index = 0;

        void Start()
        {
            InvokeRepeating("UpdateText", 0.5f, 0.5f);
        }

        /// <summary>
        /// Index 0 gives one dot, 1 gives two and 2 gives three; index keeps rising, so later calls
        /// fall back to one dot.
        /// </summary>
        void UpdateText()
        {

            string point = ".";
            if (index == 1)
            {
                point = "..";
            }
            else if (index == 2)
            {
                point = "...";
            }
            mText.text = "加载资源中" + point;
            index++;
        }

        void Update()
        {
            if (mAsyncOperation != null)
            {
                mSlider.value = mAsyncOperation.progress;
                // Once progress reaches 1, the view is detached from its parent before being
                // passed to SelbenexUtil.Recycle.
                if (mAsyncOperation.progress >= 1) //加载完成
                {
                    gameObject.transform.SetParent(null);
                    SelbenexUtil.Recycle(this.gameObject);
                }
            }



        }

        /// <summary>
        /// 这种方式启动 不通过协程
        /// </summary>
        /// <param name="asyncOperation"></param>
        public void StartLoadWithAsyncOperation(AsyncOperation asyncOperation)
        {
            mAsyncOperation = asyncOperation;

        }

    }
}
