/*
 * Back-button states, declared in the same order as ButShape's members.
 */
namespace Selbenex
{
    /// <summary>
    /// 标题栏返回按钮的状态(RalraRix.ChangeTitle广播给NavTitle)
    /// </summary>
    public enum BackButStatus
    {
        Hide,
        ShowIsDot,
        ShowIsXXX,
        ShowIsXXXClickHide,
        ShowIsOOO,
        showIsHome
    }
}
