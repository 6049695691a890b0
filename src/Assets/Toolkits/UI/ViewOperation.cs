namespace Selbenex
{
    /// <summary>
    /// 界面过渡的操作: 显示, 隐藏(恢复下层界面), 只隐藏, 被覆盖
    /// </summary>
    public enum ViewOperation
    {
        None,
        Show,
        Hide,
        OnlyHide,
        Cover
    }
}
