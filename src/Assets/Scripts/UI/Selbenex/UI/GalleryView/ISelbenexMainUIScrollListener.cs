namespace Selbenex
{
    /// <summary>
    /// 主界面画廊滑动回调: 滑动中(位移, 方向), 滑动结束(当前页)
    /// </summary>
    public interface ISelbenexMainUIScrollListener
    {
        void scrolling(float v, int direction);
        void scrollend(int index);
    }
}
