/*
 * Base for carousel pages: receives its data item and click data.
 */
using UnityEngine;

namespace Selbenex
{
    /// <summary>
    /// 轮播变更垂直滚动需要继承的基类
    /// </summary>
    public abstract class SelbenexGalleryItem : SelbenexMonobehaviour
    {
        public abstract void OnUpdateView(object data);

        public abstract void OnClicked(object data);
    }
}
