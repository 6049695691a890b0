/*
 * Measures seconds of scaled game time since creation or the last Reset.
 */
using UnityEngine;

namespace Selbenex
{
    /// <summary>
    /// 计时器: 从创建或Reset起经过的游戏时间(秒, Time.time)
    /// </summary>
    public class SelbenexTimer
    {
        private float mStartTime;

        public static SelbenexTimer Create()
        {
            SelbenexTimer timer = new SelbenexTimer();
            timer.Reset();
            return timer;
        }

        public float time
        {
            // Time.time is scaled and stays the same within a frame, so this stops growing while
            // timeScale is 0.
            get { return Time.time - mStartTime; }
        }

        public void Reset()
        {
            mStartTime = Time.time;
        }

        public bool isTimeOut(float seconds)
        {
            // Inclusive: isTimeOut(2) is true at exactly 2 seconds.
            return time >= seconds;
        }
    }
}
