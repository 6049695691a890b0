namespace Selbenex
{
    /// <summary>
    /// 画廊滑动结束回调
    /// </summary>
    public interface ISelbenexGallatyMoveListener
    {
        void OnEndMove();
    }
}
