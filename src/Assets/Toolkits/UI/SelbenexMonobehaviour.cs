using UnityEngine;

namespace Selbenex
{
    /// <summary>
    /// 项目所有脚本的基类
    /// </summary>
    public class SelbenexMonobehaviour : MonoBehaviour
    {
        /// <summary>
        /// 回收(SelbenexUtil.Recycle)时是否放入对象池复用, 默认销毁
        /// </summary>
        public virtual bool NeedCachedToPool
        {
            get { return false; }
        }
    }
}
